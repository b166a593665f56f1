/*
 * Refreshes both the active and the past job lists for the authenticated user in one update.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.MyJobs;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.Services.Data.Impl.Queries;

namespace Express.Services.Data.CacheUpdateHelper.UpdateExecutors
{
    public class GetMyJobsQueryUpdateExecutor : SimpleAuthenticatedUserRequestUpdateExecutor

    {
        public GetMyJobsQueryUpdateExecutor(ICacheValidationService cacheValidationService, IDataContext dataContext, IAccountService accountService)
            : base(cacheValidationService, dataContext, accountService)
        {
        }

        /// <summary>
        /// Only the active list's key decides staleness, so the past list is refreshed whenever the
        /// active one is stale.
        /// </summary>
        public override string RequestKey => new GetMyJobsQuery(new EmployedParams { MyJobtype = MyJobType.Active }, CacheValidationService).CachedRequestKey;

        public override async Task<bool> Update()
        {
            var activeTask = DataContext.MyJobsService.GetMyJobs(MyJobType.Active, Impl.Rest.CachedRequestMode.BackendCached);
            var pastTask = DataContext.MyJobsService.GetMyJobs(MyJobType.Past, Impl.Rest.CachedRequestMode.BackendCached);
            // Both requests run in parallel; after WhenAll, reading Result does not block.
            await Task.WhenAll(activeTask, pastTask);

            // One failing list counts as a failed update and starts the base class backoff.
            return activeTask.Result.Succeed && pastTask.Result.Succeed;
        }
    }
}
