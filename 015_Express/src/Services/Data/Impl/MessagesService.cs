using System.Collections.Generic;
using System.Threading.Tasks;
using Express.Extensions;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Notifications;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    using System;

    using Express.Core.Services.Rest;
    using Express.Interfaces;

    /// <summary>
    /// Represents the messages service.
    /// </summary>
    public class MessagesService : DataServiceBase, IMessagesService
    {
        /// <summary>
        /// Passed to the notifications query, which uses it to check whether the stored
        /// notifications are still current.
        /// </summary>
        private readonly ICacheValidationService _cacheValidationService;
        /// <summary>
        /// The notifications query uses this to build notification objects with payloads from the
        /// response.
        /// </summary>
        private readonly INotificationFactory _notificationsFactory;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessagesService"/> class.
        /// </summary>
        /// <param name="headersProviderService">The headers header provider service.</param>
        /// <param name="tokenRefreshService">The token refresh service.</param>
        /// <param name="secureStoreService">The secure store service.</param>
        /// <param name="serializer">The serializer.</param>
        /// <param name="databaseContextFactory">The database context factory.</param>
        /// <param name="configurationService">The configuration service.</param>
        /// <param name="restClientFactory">The rest client factory.</param>
        /// <param name="connectivityService">The connectivity service.</param>
        /// <param name="logger">The logger.</param>
        public MessagesService(IHeadersProviderService headersProviderService, ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService, ISerializer serializer, IDatabaseContextFactory databaseContextFactory, IConfigurationService configurationService, IRestClientFactory restClientFactory, IConnectivityService connectivityService, ILogger logger, IFileCache fileCache, INotificationFactory notificationsFactory, ICacheValidationService cacheValidationService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            _cacheValidationService = cacheValidationService;
            _notificationsFactory = notificationsFactory;
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public async Task<Response<IEnumerable<INotificationWithPayload>>> GetNotifications(CachedRequestMode mode = CachedRequestMode.Auto)
        {
            var parameters = new MobileNotificationsParams();
            var request = new GetNotificationsQuery(parameters, _cacheValidationService, _notificationsFactory);
            // The default mode is Auto, unlike the lookup lists, which default to Cached.
            return await ExecuteCachedRequestAsync(request, mode);
        }

        /// <summary>
        /// Marks the notification as read.
        /// </summary>
        /// <param name="notificaionId">The notificaion identifier.</param>
        public async Task<Response> MarkNotificationAsRead(int notificaionId)
        {
            // Only the notification Id is sent. Calling this for an already-read notification goes
            // to the server the same way.
            var parameters = new MarkNotificationAsReadParams() { Id = notificaionId };
            return await ExecuteRequestAsync(new MarkNotificationAsReadCommand(parameters));
        }

        /// <summary>
        /// Sends the feedback.
        /// </summary>
        /// <param name="notificaionId">The notificaion identifier.</param>
        /// <param name="payload">The payload.</param>
        public async Task<Response> SendFeedback(int notificaionId, IFeedbackPayload payload)
        {
            // The id and payload go straight into the command with no parameter object, unlike the
            // other calls here.
            return await ExecuteRequestAsync(new SendFeedbackCommand(notificaionId, payload));
        }

        /// <summary>
        /// Goes directly to the server and touches no cache. A list fetched earlier in Cached or
        /// Auto mode is not changed by this call.
        /// </summary>
        public async Task<Response> DeleteNotification(int notificaionId)
        {
            var parameters = new DeleteNotificationParams { Id = notificaionId };
            return await ExecuteRequestAsync(new DeleteNotificationCommand(parameters));
        }
    }
}
