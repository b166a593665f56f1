/*
 * Deletes a notification on the server and in the local database through two paths that differ
 * only in the flag passed to DeleteNotification. The live request passes false after a successful
 * reply. UpdateRequestCacheCore, an override of the CachedCommandRequest hook, passes true.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters.Applicant;
using Express.MobileApi.Dto.Parameters.Documents;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.Support;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Deletes the notification.
    /// </summary>
    /// <seealso cref="CachedCommandRequest{TArgument}" />
    internal class DeleteNotificationCommand : CachedCommandRequest<DeleteNotificationParams>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public DeleteNotificationCommand(DeleteNotificationParams request) : base(request) { }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);
            if (response.Succeed)
            {
                using (var context = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
                {
                    // The false flag separates this post-success removal from the cache-update
                    // path below, which passes true for the same Id.
                    await context.DatabaseService.DeleteNotification(Argument.Id, false);
                }
            }
            return response;
        }

        /// <summary>
        /// The data parameter is ignored and the Id is read from Argument instead, so the deleted
        /// notification is always the one this command was built with.
        /// </summary>
        protected override async Task UpdateRequestCacheCore(DeleteNotificationParams data, IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.DeleteNotification(Argument.Id, true);
        }
    }
}
