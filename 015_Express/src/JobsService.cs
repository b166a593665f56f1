/*
 * Serves job data to the app by combining REST requests, made through the DataServiceBase helpers,
 * with a local database opened per call via DatabaseContextFactory. Queries that read jobs go
 * through ExecuteCachedRequestAsync with a CachedRequestMode and the cache validation service.
 * Commands that change tracked jobs or apply for jobs go through ExecuteRequestAsync. Job search
 * history lives only in the database, where new criteria are skipped if they repeat the most
 * recent entry. The contact methods hand office details to an IContactService that the caller
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;
using Serilog;

using Express.Extensions;
using Express.Interfaces;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Keywords;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.Models;
using Express.Services.Data;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;

namespace Express
{
    /// <summary>
    /// Keeps the location and cache validation services. The rest of its dependencies go to
    /// DataServiceBase.
    /// </summary>
    public class JobsService : DataServiceBase, IJobsService
    {
        #region Fields
        private ILocationService _locationService;
        private ICacheValidationService _cacheValidationService;
        #endregion

        #region Public methods

        public JobsService(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache,
            ILocationService locationService,
            ICacheValidationService cacheValidationService) :
            base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            _locationService = locationService;
            _cacheValidationService = cacheValidationService;
        }

        /// <summary>
        /// The cached request mode defaults to Auto. The response is returned as it is, so callers
        /// must check it for errors themselves.
        /// </summary>
        public async Task<Response<IFindJobsResponse>> GetJobPostings(JobsSearchParams searchParams, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var response = await ExecuteCachedRequestAsync<IFindJobsResponse>
            (new GetJobPostingsQuery(searchParams, _cacheValidationService), mode);

            return response;
        }

        /// <summary>
        /// Callback form of GetJobByIdAsync: on failure it awaits onRequestHasFailed, if one was
        /// given, with the error and returns null. On success it returns the job itself.
        /// </summary>
        public async Task<IJobResponse> GetJobByIdAsync(int jobId, Func<Error, Task> onRequestHasFailed, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var response = await ExecuteCachedRequestAsync<IJobResponse>
            (new GetJobByIdQuery(new GetJobParams { Id = jobId }, _cacheValidationService), mode);

            // ResponsesContainValue reports whether the response holds a value and, if not, gives
            // the error to pass to the callback.
            if (!DtoExtensions.ResponsesContainValue(out var error, response))
            {
                if (onRequestHasFailed != null)
                    await onRequestHasFailed(error);
                return null;
            }

            return response.Value;
        }

        /// <summary>
        /// Same cached query as the callback form, but it returns the whole response and leaves
        /// error handling to the caller.
        /// </summary>
        public async Task<Response<IJobResponse>> GetJobByIdAsync(int jobId, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var response = await ExecuteCachedRequestAsync<IJobResponse>
            (new GetJobByIdQuery(new GetJobParams { Id = jobId }, _cacheValidationService), mode);

            return response;
        }

        /// <summary>
        /// The status is sent as a filter parameter, so each status is a separate cached query.
        /// </summary>
        public async Task<Response<IList<IJobResponse>>> GetTrackedJobs(TrackedJobStatus status, CachedRequestMode mode = CachedRequestMode.Auto)
        {
            return await ExecuteCachedRequestAsync<IList<IJobResponse>>(
                new GetTrackedJobsQuery(new TrackedJobsFilterParams { Status = status }, _cacheValidationService),
                mode);
        }

        /// <summary>
        /// Returns true only when the save command's response holds a value. Otherwise it awaits
        /// the optional callback with the failed response and returns false.
        /// </summary>
        public async Task<bool> SaveTrackedJobsAsync(List<int> jobs, Func<Response, Task> onRequestHasFailed)
        {
            var parameters = new SaveTrackedJobsParams
            {
                JobIds = jobs,
            };

            var response = await ExecuteRequestAsync(new SaveTrackedJobsCommand(parameters));
            if (!DtoExtensions.ResponsesContainValue(response))
            {
                if (onRequestHasFailed != null)
                    await onRequestHasFailed(response);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the job ids as they are, with no check for empty or duplicate ids, and returns the
        /// raw command response.
        /// </summary>
        public async Task<Response> ViewTrackedJobs(List<int> jobs)
        {
            var parameters = new ViewTrackedJobsParams()
            {
                JobIds = jobs
            };

            return await ExecuteRequestAsync(new ViewTrackedJobsCommand(parameters));
        }

        public async Task<Response> RemoveTrackedJobs(List<int> jobs)
        {
            var parameters = new RemoveTrackedJobsParams()
            {
                JobIds = jobs
            };

            return await ExecuteRequestAsync(new RemoveTrackedJobsCommand(parameters));
        }

        /// <summary>
        /// A null count is passed straight to the database service, which decides what null means.
        /// Each call opens its own read context and disposes it afterwards.
        /// </summary>
        public async Task<IEnumerable<IJobSearchCriteria>> GetRecentJobSearchCriterias(int? count = null)
        {
            using (var databaseService = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                return await databaseService.DatabaseService.GetRecentJobSearchCriterias(count);
            }
        }

        /// <summary>
        /// The current criteria is the first entry that the database returns when asked for 1
        /// recent entry, or null if there is none.
        /// </summary>
        public async Task<IJobSearchCriteria> GetCurrentJobSearchCriteria()
        {
            using (var databaseContext = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                return (await databaseContext.DatabaseService.GetRecentJobSearchCriterias(1)).FirstOrDefault();
            }
        }

        public async Task<bool> UsesCurrentLocationAsync()
        {
            using (var databaseContext = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                return await databaseContext.DatabaseService.UsesCurrentLocationAsync();
            }
        }

        /// <summary>
        /// Skips the write when the new criteria repeats the current one. For example, a current
        /// entry with keywords ["driver"], no location and the same mode is skipped. If the current
        /// entry has a location and the new one has none, the new one is saved.
        /// </summary>
        public async Task SaveJobSearchCriteria(IJobSearchCriteria criteria)
        {
            var current = await GetCurrentJobSearchCriteria();

            if (current != null)
            {
                // Both without a location: a duplicate when keywords and search mode also match.
                if (current.Location == null && criteria.Location == null &&
                    criteria.Keywords.SequenceEqual(current.Keywords) && current.SearchMode == criteria.SearchMode)
                {
                    return;
                }

                // Location equality uses Location.Equals, and SequenceEqual compares keywords in
                // order, so ["a","b"] and ["b","a"] count as different searches.
                if (current.Location != null && current.Location.Equals(criteria.Location) &&
                    criteria.Keywords.SequenceEqual(current.Keywords) && current.SearchMode == criteria.SearchMode)
                {
                    return;
                }
            }

            using (var databaseService = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
            {
                // Within one read-write context, DeleteRecentJobSearchCriterias is called with 9
                // before the new criteria is saved, so the delete always runs before the insert.
                await databaseService.DatabaseService.DeleteRecentJobSearchCriterias(9);
                await databaseService.DatabaseService.SaveJobSearchCriteria(criteria);
            }
        }
        #endregion

        #region Server requests

        /// <summary>
        /// Sends every id in one apply command and returns the typed response unchanged.
        /// </summary>
        public async Task<Response<IJobApplyResponse>> ApplyForJobs(IEnumerable<int> jobIds)
        {
            var response = await ExecuteRequestAsync<IJobApplyResponse>(new ApplyForJobsCommand(new ApplyParams
            {
                JobIds = jobIds,
            }));

            return response;
        }
        #endregion

        #region Contact office

        /// <summary>
        /// Returns whatever the contact service reports for dialling the office phone number.
        /// </summary>
        public bool CallOfficeForInterview(IContactService contactService, IOffice office)
        {
            return contactService.CallPhoneNumber(office.OfficePhone);
        }

        /// <summary>
        /// Counts as success only when the contact service reports EmailHasBeenSentSuccessfully.
        /// Every other status gives false.
        /// </summary>
        public bool MailOfficeForInterview(IContactService contactService, IOffice office)
        {
            return contactService.SendEmail(office.EmailAddress) == SendEmailStatus.EmailHasBeenSentSuccessfully;
        }
        #endregion

        /// <summary>
        /// Reads only the local database, not the server: true if any tracked job stored with the
        /// Applied status exists.
        /// </summary>
        public async Task<bool> DidUserApplyBefore()
        {
            using (var databaseContext = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                var appliedJobOffers = await databaseContext.DatabaseService.GetTrackedJobs(TrackedJobStatus.Applied);

                return appliedJobOffers.Any();
            }
        }
    }
}
