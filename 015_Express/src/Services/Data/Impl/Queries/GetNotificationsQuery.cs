/*
 * Fetches notifications with their payloads for MobileNotificationsParams and keeps them in the
 * local database. It gives its cached base a live call that reads NotificationWithPayload models
 * and returns them as INotificationWithPayload, a read of the stored notifications, and a save of
 * fresh ones. Neither database hook uses the argument, so one stored set serves every set of
 * parameters.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.Notifications;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetNotificationsQuery : CachedRequestWithArgument<MobileNotificationsParams, IEnumerable<INotificationWithPayload>>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        private INotificationFactory _factory;

        public GetNotificationsQuery(MobileNotificationsParams parameters, ICacheValidationService cacheValidationService, INotificationFactory factory) : base(parameters, cacheValidationService)
        {
            _factory = factory;
        }

        protected override async Task<Response<IEnumerable<INotificationWithPayload>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The concrete list converts to IEnumerable<INotificationWithPayload> through
            // IEnumerable<T> covariance, so Value is assigned without Cast or ToList. The sequence
            // is passed on as the client returned it.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Core.Models.Notifications.NotificationWithPayload>>(Argument);

            return new Response<IEnumerable<INotificationWithPayload>>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        protected override async Task<IEnumerable<INotificationWithPayload>> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            // Returns the single stored set of notifications, whatever Argument holds.
            return await databaseContext.DatabaseService.GetNotifications();
        }

        protected override async Task UpdateCacheCore(IEnumerable<INotificationWithPayload> data, IDatabaseContext databaseContext)
        {
            // Saves data as given. The sequence is enumerated only by whatever SaveNotifications
            // does with it.
            await databaseContext.DatabaseService.SaveNotifications(data);
        }
    }
}
