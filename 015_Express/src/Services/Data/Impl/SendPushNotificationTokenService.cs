/*
 * Sends a push notification token to the server and reports the outcome to the shared token state
 * holder, which decides whether another synchronization round is needed. The holder is told the
 * new token before the request and the result after it.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Interfaces;
using Express.MobileApi.Dto.Parameters.Notification;
using Express.Services.Data.Impl.Queries;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
    public class SendPushNotificationTokenService : DataServiceBase, ISendPushNotificationTokenService
    {
        private IPushNotificationTokenStateHolder _pushNotificationTokenStateService;

        public SendPushNotificationTokenService(
            IPushNotificationTokenStateHolder pushNotificationTokenStateHolder,
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializator,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache
        ) : base(
            headersProviderService,
            tokenRefreshService,
            secureStoreService,
            serializator,
            databaseContextFactory,
            configurationService,
            restClientFactory,
            connectivityService,
            logger,
            fileCache)
        {
            _pushNotificationTokenStateService = pushNotificationTokenStateHolder;
        }

        public async Task<Response> SendToken(RegisterParams registerParams)
        {
            // Assigning first lets the holder compare this token with the one its current round
            // was started for when the result comes back.
            _pushNotificationTokenStateService.NotificationToken = registerParams.Token;

            var tokenResponse = await ExecuteRequestAsync(new SendPushNotificationTokenCommand(registerParams));

            // Any response type other than Cached reports true, and the holder still clears the
            // flag if the token changed meanwhile. From the initial state, _processedToken is
            // null, so even a true result for a non-null token republishes.
            _pushNotificationTokenStateService.NotificationTokenRegistered = 
                tokenResponse.Type != ResponseType.Cached;

            return tokenResponse;
        }
    }
}
