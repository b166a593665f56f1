/*
 * Read-only flag saying whether this was the first application.
 */
namespace Express.MobileApi.Dto.Interfaces.Jobs
{
    public interface IJobApplyResponse
    {
        bool AppliedFirstTime { get; }
    }
}
