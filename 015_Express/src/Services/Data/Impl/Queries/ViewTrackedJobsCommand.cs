/*
 * Sends a request that marks tracked jobs as viewed and mirrors that in the local database with
 * TrackedJobStatus.Viewed.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.TrackedJobs;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    internal class ViewTrackedJobsCommand : CachedCommandRequest<ViewTrackedJobsParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public ViewTrackedJobsCommand(ViewTrackedJobsParams request) : base(request)
        {
        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            // The local database is written only after a successful response; a failed response is
            // returned unchanged.
            if (response.Succeed)
            {
                // A read-write context is created here and disposed when the write finishes.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService
                        .ViewJobs(Argument.JobIds, TrackedJobStatus.Viewed, false);
                }
            }

            return response;
        }

        /// <summary>
        /// Uses the context passed in by the caller and does not dispose it; the third argument is
        /// true here but false in ExecuteRequestCore.
        /// </summary>
        protected override async Task UpdateRequestCacheCore(ViewTrackedJobsParams data, IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService
                .ViewJobs(data.JobIds, TrackedJobStatus.Viewed, true);
        }
    }
}
