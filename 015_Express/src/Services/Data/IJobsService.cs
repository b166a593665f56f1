/*
 * Job data access: searching postings, fetching jobs, tracked jobs, saved search criteria,
 * applying, and contacting offices. Most fetch methods return Response wrappers and take a
 * CachedRequestMode that defaults to Auto. Some variants instead take an onRequestHasFailed
 * callback and return a plain value or a bool, which leaves failure handling to the caller.
 */
using Express.Interfaces;
using Express.Models;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Office;

namespace Express.Services.Data
{
    public interface IJobsService
    {
        Task<Response<IFindJobsResponse>> GetJobPostings(JobsSearchParams searchParams, CachedRequestMode mode = CachedRequestMode.Auto);

        /// <summary>
        /// Unlike the overload below, failures go to the callback, which receives an
        /// Impl.Rest.Error.
        /// </summary>
        Task<IJobResponse> GetJobByIdAsync(int jobId, System.Func<Impl.Rest.Error, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IJobResponse>> GetJobByIdAsync(int jobId, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<Response<IList<IJobResponse>>> GetTrackedJobs(TrackedJobStatus status, CachedRequestMode mode = CachedRequestMode.Auto);

        Task<bool> SaveTrackedJobsAsync(List<int> jobs, System.Func<Response, Task> onRequestHasFailed);

        Task<Response> ViewTrackedJobs(List<int> jobs);

        Task<Response> RemoveTrackedJobs(List<int> jobs);

        /// <summary>
        /// A null count leaves the number of returned criteria to the implementation.
        /// </summary>
        Task<IEnumerable<IJobSearchCriteria>> GetRecentJobSearchCriterias(int? count = null);

        Task<IJobSearchCriteria> GetCurrentJobSearchCriteria();

        Task<bool> UsesCurrentLocationAsync();

        Task SaveJobSearchCriteria(IJobSearchCriteria criteria);

        Task<Response<IJobApplyResponse>> ApplyForJobs(IEnumerable<int> jobIds);

        /// <summary>
        /// Both contact methods take the caller's IContactService and return a bool synchronously.
        /// </summary>
        bool CallOfficeForInterview(IContactService contactService, IOffice office);

        bool MailOfficeForInterview(IContactService contactService, IOffice office);

        Task<bool> DidUserApplyBefore();
    }
}
