/*
 * Removes jobs from the Saved status, first on the server and then locally. There are two local
 * paths: the live path clears the offline-edit flag once the server has succeeded, and the
 * cached-command path sets it so the change is marked as made locally.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    internal class RemoveTrackedJobsCommand : CachedCommandRequest<RemoveTrackedJobsParams>, ISecuredRequest
    {
        public RemoveTrackedJobsCommand(RemoveTrackedJobsParams request) : base(request)
        {
        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            // After server success, the jobs lose their Saved status and are flagged as
            // not modified offline.
            if (response.Succeed)
            {
                // A separate read-write context is opened just for this update and disposed when
                // the using block ends.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService.UntrackJobs(Argument.JobIds, TrackedJobStatus.Saved, markEdited: false);
                }
            }

            // The client's response is returned unchanged. On failure the local jobs are not
            // touched.
            return response;
        }

        protected override async Task UpdateRequestCacheCore(RemoveTrackedJobsParams data, IDatabaseContext databaseContext)
        {
            // markEdited is true here, unlike the live path, so the removal is recorded as a local
            // change.
            await databaseContext.DatabaseService.UntrackJobs(data.JobIds, TrackedJobStatus.Saved, markEdited: true);
        }
    }
}
