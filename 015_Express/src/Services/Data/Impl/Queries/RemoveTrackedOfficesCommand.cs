/*
 * Removes offices, identified by SiteCtlnums, from the Saved status, first on the server and then
 * locally. There are two local paths: the live path records that no sync is pending once the
 * server has succeeded, and the cached-command path records that one is needed.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TrackedOffices;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    internal class RemoveTrackedOfficesCommand : CachedCommandRequest<RemoveTrackedOfficesParams>, ISecuredRequest
    {
        public RemoveTrackedOfficesCommand(RemoveTrackedOfficesParams request) : base(request)
        {
        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            // After server success, the offices lose their Saved status and are flagged
            // as not modified offline.
            if (response.Succeed)
            {
                // A separate read-write context is opened just for this update and disposed when
                // the using block ends.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService.UntrackOffices(Argument.SiteCtlnums, TrackedOfficeStatus.Saved, needSync: false);
                }
            }
            // The client's response is returned unchanged. On failure the local offices are not
            // touched.
            return response;
        }

        protected override async Task UpdateRequestCacheCore(RemoveTrackedOfficesParams data, IDatabaseContext databaseContext)
        {
            // needSync is true here, unlike the live path, because this change has not been
            // confirmed by the server.
            await databaseContext.DatabaseService.UntrackOffices(data.SiteCtlnums, TrackedOfficeStatus.Saved, needSync: true);
        }
    }
}
