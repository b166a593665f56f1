/*
 * Produces at most one request, which registers the push notification token with the backend, and
 * produces none once the state holder reports the token as registered. SynchronizationService
 * sends the request and then calls FinalizeSynchronizationRequests, which sets that flag. Later
 * runs therefore skip this provider while the flag stays true.
 */
using Express.Services.Synchronization.Impl.Providers;
using Express.MobileApi.Dto.Parameters.Notification;
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Services.Data;
using Express.MobileApi.Dto.Parameters;

namespace Express.Services.Synchronization.Impl
{
    /// <inheritdoc />
    public class NotificationTokenSynchronizationProvider : BaseSynchronizationProvider
    {
        protected IPushNotificationTokenStateHolder _notificationStateHolder;

        /// <inheritdoc />
        public NotificationTokenSynchronizationProvider(IPushNotificationTokenStateHolder notificationStateHolder)
        {
            _notificationStateHolder = notificationStateHolder;
        }

        /// <inheritdoc />
        public override async Task<ICollection<IEndpointDefinition>> PrepareRequests(IDatabaseContext databaseContext)
        {
            IList<IEndpointDefinition> syncRequests = new List<IEndpointDefinition>();
            // An empty list makes SynchronizationService skip both sending and finalizing for this
            // provider.
            if (_notificationStateHolder.NotificationTokenRegistered)
                return syncRequests;

            IEndpointDefinition notificationRequest = this.GetNotificationRequest(_notificationStateHolder.NotificationToken);

            if (notificationRequest != null)
                syncRequests.Add(notificationRequest);

            return syncRequests;
        }

        private IEndpointDefinition GetNotificationRequest(string token)
        {
            // A null token is sent as an empty string, and NotificationsAreAllowed is false
            // whenever the token is null or empty.
            return new RegisterParams
            {
                Token = token ?? "",
                NotificationsAreAllowed  = !string.IsNullOrEmpty(token)
            };
        }

        /// <inheritdoc />
        public override async Task FinalizeSynchronizationRequests(IDatabaseContext databaseContext)
        {
            // Reached only after the request produced no exception; a 409 Conflict response also
            // counts as success, so that case marks the token registered too.
            _notificationStateHolder.NotificationTokenRegistered = true;
        }
    }
}
