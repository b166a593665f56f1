using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Express.Extensions;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Parameters.Interviews;
using Express.MobileApi.Dto.Parameters.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    using Express.Core.Services.Rest;
    using Express.Interfaces;
    using MobileApi.Dto.Parameters.Timesheet;
    using Services.Data.Impl.Queries;
    using System;

    /// <summary>
    /// Rerpesents the my jobs service.
    /// </summary>
    public class MyJobsService : DataServiceBase, IMyJobsService
    {
        /// <summary>
        /// Shared by every cached job and interview query in this service.
        /// </summary>
        private readonly ICacheValidationService _cachedValidationService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyJobsService"/> class.
        /// </summary>
        /// <param name="headersProviderService">The headers header provider service.</param>
        /// <param name="tokenRefreshService">The token refresh service.</param>
        /// <param name="secureStoreService">The secure store service.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="databaseContextFactory">The database context factory.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="restClientFactory">The rest client factory.</param>
        /// <param name="connectivityService">The connectivity service.</param>
        /// <param name="logger">The logger.</param>
        public MyJobsService(IHeadersProviderService headersProviderService, ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService, ISerializer serializer, IDatabaseContextFactory databaseContextFactory, IConfigurationService configurationService, IRestClientFactory restClientFactory, IConnectivityService connectivityService, ILogger logger, IFileCache fileCache, ICacheValidationService cachedValidationService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            _cachedValidationService = cachedValidationService;
        }

        /// <summary>
        /// Gets my jobs.
        /// </summary>
        /// <param name="type">The MyJobType enum.</param>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IList<IAssignedJob>>> GetMyJobs(MyJobType type, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // The job type is part of the parameters, so each MyJobType is requested separately.
            var parameters = new EmployedParams { MyJobtype = type };

            var request = new GetMyJobsQuery(parameters, _cachedValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Gets my interview async.
        /// </summary>
        /// <param name="key">The reference key.</param>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IInterviewWithDetails>> GetMyInterviewAsync(string key, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var parameters = new InterviewDetailsParams{ Key= key };

            var request = new GetMyInterviewQuery(parameters, _cachedValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Gets my jobs sorted asynchronous.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// A Task of IList of IAssignedJob.
        /// </returns>
        public async Task<IList<IAssignedJob>> GetMyJobsSortedAsync(MyJobType type, Func<Response, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // Callers get a plain list rather than a Response. The only way to see a failure is
            // through the callback.
            var jobResponse = await GetMyJobs(type, mode);

            if (!DtoExtensions.ResponsesContainValue(jobResponse))
            {
                // The callback is optional. With null, a failure just yields an empty list.
                if (onRequestHasFailed != null)
                {
                    await onRequestHasFailed.Invoke(jobResponse);
                }

                // On failure this returns an empty list, never null. A failed request and an
                // account with no jobs look the same to the caller.
                return new List<IAssignedJob>();
            }

            // Sort by status group first, then by start date within each group.
            return jobResponse.Value.OrderBy(MyJobsSortSelector).ThenBy(x => x.AssignmentStart).ToList();
        }

        /// <summary>
        /// Gives the sort rank: inactive with unsubmitted timesheets is -2, inactive without them
        /// is -1, and active is 1. For example, an ended job that still owes timesheets comes
        /// before any active job.
        /// </summary>
        private static int MyJobsSortSelector(IAssignedJob assignedJob)
        {
            var isJobActive = assignedJob.IsJobAssignmentActive();
            if (!isJobActive && assignedJob.HasUnsubmittedTimesheets)
            {
                return -2;
            }

            if (!isJobActive && !assignedJob.HasUnsubmittedTimesheets)
            {
                return -1;
            }

            if (isJobActive)
            {
                return 1;
            }

            return 2;
        }

        /// <summary>
        /// Gets detailed jobs sorted asynchronously.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// A Task of IList of IAssignedJob.
        /// </returns>
        public async Task<IList<IAssignedJob>> GetMyDetailedJobsSortedAsync(MyJobType type, Func<Response, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // Failure handling and the empty-list result come from GetMyJobsSortedAsync.
            var jobList = await GetMyJobsSortedAsync(type, onRequestHasFailed, mode);

            if (!jobList.Any())
            {
                return jobList;
            }

            // Only Live mode fetches each job's details. In other modes the summary list is
            // returned unchanged.
            if (mode == CachedRequestMode.Live)
            {
                foreach (var job in jobList)
                {
                    // The detail responses are not used. The requests run one at a time, so a long
                    // list means as many sequential round trips, and a failed detail request does
                    // not stop the loop.
                    await GetMyJob(job.Key, CachedRequestMode.Live);
                }
            }
            
            // The same summary list is returned whether or not detail requests were made.
            return jobList;
        }

        /// <summary>
        /// Gets my interviews asynchronously.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// A Task of Response of IList of IInterviews.
        /// </returns>
        private async Task<Response<IList<IInterview>>> GetMyInterviewsAsync(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var parameters = new InterviewParams();

            var request = new GetMyInterviewsQuery(parameters, _cachedValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Gets the recent interview list asynchronously.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// A Task of IList of IInterviews.
        /// </returns>
        public async Task<IList<IInterview>> GetMyRecentInterviewsListAsync(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var interviewResponse = await GetMyInterviewsAsync(mode);

            // Returns null, not an empty list, both on failure and when there are no interviews.
            // Callers must check for null.
            if (!DtoExtensions.ResponsesContainValue(interviewResponse) || !interviewResponse.Value.Any())
            {
                return null;
            }

            // Dated interviews within the last week are kept and ordered oldest first.
            return interviewResponse.Value.Where(ShowInterviewsNoOlderThanOneWeek).OrderBy(x => x.InterviewDate).ToList();
        }

        private bool ShowInterviewsNoOlderThanOneWeek(IInterview interview)
        {
            // Interviews without a date are always left out.
            if (!interview.InterviewDate.HasValue)
            {
                return false;
            }

            // Compared with UTC now, so InterviewDate is treated as UTC. A local time would shift
            // the cut-off by the UTC offset.
            var dateDifference = DateTime.UtcNow - interview.InterviewDate.Value;
            // With a 7-day limit, 3 days ago is kept and 8 days ago is dropped. A future date
            // gives a negative difference, so upcoming interviews are kept too.
            if (dateDifference.TotalDays <= 7)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets my job asynchronous.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="mode">The mode.</param>
        /// <returns>
        /// A Task of Response of IAssignedDetailedJob.
        /// </returns>
        public async Task<Response<IAssignedDetailedJob>> GetMyJob(string key, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            // Uses the same key that GetMyDetailedJobsSortedAsync passes from each listed job.
            var parameters = new ReferenceParams{ Key = key };

            var request = new GetMyJobQuery(parameters, _cachedValidationService);
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Check if there is, at least, one unsubmitted timecard
        /// </summary>
        public async Task<bool> HasUnsubmittedTimecardsAsync()
        {
            // Force is always set, and the query goes through the uncached path.
            var parameter = new HasUnsubmittedTimesheetParams { Force = true };
            var request = new GetHasUnsubmittedTimesheetQuery(parameter);

            var response = await ExecuteRequestAsync(request);
            if (!DtoExtensions.ResponsesContainValue(response))
            {
                // A failed request reports false, the same as having no unsubmitted timecards.
                return false;
            }

            return response.Value;
        }
    }
}
