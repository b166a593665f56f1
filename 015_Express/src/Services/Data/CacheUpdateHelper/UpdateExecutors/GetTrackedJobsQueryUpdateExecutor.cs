/*
 * Refreshes saved and applied tracked jobs in one update, with no authentication check, since it
 * derives directly from RequestUpdateExecutor.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetTrackedJobsQueryUpdateExecutor : RequestUpdateExecutor
    {
        public GetTrackedJobsQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext)
            : base(cacheValidationService, dataContext)
        {
        }

        /// <summary>
        /// Staleness is judged on the saved list's key only; the applied list is refreshed
        /// alongside it.
        /// </summary>
        public override string RequestKey => new GetTrackedJobsQuery(new TrackedJobsFilterParams{ Status = TrackedJobStatus.Saved }, CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var savedTask = DataContext.JobsService.GetTrackedJobs(TrackedJobStatus.Saved, Impl.Rest.CachedRequestMode.BackendCached);
            var appliedTask = DataContext.JobsService.GetTrackedJobs(TrackedJobStatus.Applied, Impl.Rest.CachedRequestMode.BackendCached);
            // Both requests run in parallel, so reading Result afterwards does not block.
            await Task.WhenAll(savedTask, appliedTask);

            // Either list failing counts as a failed update.
            return savedTask.Result.Succeed && appliedTask.Result.Succeed;
        }
    }
}
