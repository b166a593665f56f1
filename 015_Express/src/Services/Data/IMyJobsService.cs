/*
 * Assigned job and interview data access. GetMyJobs and GetMyJob return Response wrappers, while
 * the sorted variants take an onRequestHasFailed callback and return the plain list. Every method
 * except HasUnsubmittedTimecardsAsync takes a CachedRequestMode that defaults to Auto.
 */
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface IMyJobsService
    {
        Task<Response<IList<IAssignedJob>>> GetMyJobs(MyJobType type, CachedRequestMode mode = CachedRequestMode.Auto);

        /// <summary>
        /// Single jobs are looked up by a string key, unlike the integer ids that IJobsService
        /// uses.
        /// </summary>
        Task<Response<IAssignedDetailedJob>> GetMyJob(string key, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<IList<IAssignedJob>> GetMyJobsSortedAsync(MyJobType type, System.Func<Response, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto);

        /// <summary>
        /// Returns IAssignedJob items, the same type as the non-detailed variant.
        /// </summary>
        Task<IList<IAssignedJob>> GetMyDetailedJobsSortedAsync(MyJobType type, System.Func<Response, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<bool> HasUnsubmittedTimecardsAsync();

        Task<Response<IInterviewWithDetails>> GetMyInterviewAsync(string key, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<IList<IInterview>> GetMyRecentInterviewsListAsync(CachedRequestMode mode = CachedRequestMode.Auto);
    }
}
