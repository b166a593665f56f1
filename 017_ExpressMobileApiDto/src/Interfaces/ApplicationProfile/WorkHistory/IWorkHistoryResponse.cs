/*
 * Response carrying only the settable Id of a work history entry.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory
{
    public interface IWorkHistoryResponse
    {
        int Id { get; set; }
    }
}
