/*
 * Response to a job application, carrying a single flag, AppliedFirstTime.
 */
using Express.MobileApi.Dto.Interfaces.Jobs;

namespace Express.Core.Models.Jobs
{
    public class JobApplyResponse : IJobApplyResponse
    {
        public bool AppliedFirstTime { get; set; }
    }
}
