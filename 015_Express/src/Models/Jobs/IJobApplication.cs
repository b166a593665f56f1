/*
 * Read-only job id that identifies one job application.
 */
namespace Express.Models.Jobs
{
    public interface IJobApplication
    {
        int JobId { get; }
    }
}
