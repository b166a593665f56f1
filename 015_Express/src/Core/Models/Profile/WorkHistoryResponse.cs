/*
 * Response carrying only the Id of a work history entry.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;

namespace Express.Core.Models.Profile
{
    public class WorkHistoryResponse : IWorkHistoryResponse
    {
        public int Id { get; set; }
    }
}
