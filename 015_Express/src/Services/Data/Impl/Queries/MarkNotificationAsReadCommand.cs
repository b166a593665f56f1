/*
 * Marks one notification as read. There are two local paths: after the server accepts the request,
 * the row is marked with no pending sync; through the cached-command path, it is marked as needing
 * sync.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    internal class MarkNotificationAsReadCommand : CachedCommandRequest<MarkNotificationAsReadParams>, ISecuredRequest
    {
        public MarkNotificationAsReadCommand(MarkNotificationAsReadParams request) : base(request)
        {
        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            if (response.Succeed)
            {
                // The local write happens only after server success. A read-write context is
                // opened for it and disposed when the using block ends.
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    await context.DatabaseService.MarkNotificationRead(Argument.Id, false);
                }
            }

            // The client's response is returned unchanged, including on failure, when the local
            // database is left untouched.
            return response;
        }

        protected override async Task UpdateRequestCacheCore(MarkNotificationAsReadParams data, IDatabaseContext databaseContext)
        {
            // This path passes needsSync true, whereas the live path above passes false because
            // the server has already accepted the change.
            await databaseContext.DatabaseService.MarkNotificationRead(data.Id, needsSync: true);
        }
    }
}
