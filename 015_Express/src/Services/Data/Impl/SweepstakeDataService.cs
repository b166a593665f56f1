/*
 * Fetches sweepstake settings through a cached query and turns an invalid refresh token into an
 * error response instead of an exception. Every dependency except the cache validation service
 * passes straight to DataServiceBase.
 */
using System;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Models.Announcement;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;

namespace Express.Services.Data.Impl
{
    public class SweepstakeDataService : DataServiceBase, ISweepstakeDataService
    {
        /// <summary>
        /// Handed to each query rather than used by the service itself.
        /// </summary>
        private readonly ICacheValidationService _cachedValidationService;

        public SweepstakeDataService(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            Interfaces.ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            Interfaces.IConfigurationService configurationService,
            Core.Services.Rest.IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            Serilog.ILogger logger,
            IFileCache fileCache,
            ICacheValidationService cachedValidationService) : base(headersProviderService, tokenRefreshService,
            secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory,
            connectivityService, logger, fileCache)
        {
            _cachedValidationService = cachedValidationService;
        }

        /// <summary>
        /// When no exception occurs, the response from ExecuteCachedRequestAsync is returned
        /// unchanged.
        /// </summary>
        public async Task<Response<MobileApi.Dto.Interfaces.Settings.ISweepstake>> GetSweepstake(
            CachedRequestMode mode = CachedRequestMode.Auto)
        {
            try
            {
                // Each call builds a new query with empty SweepstakeParams, and the mode, Auto by
                // default, is passed through to ExecuteCachedRequestAsync.
                var sweepstakeQuery = new Queries.GetSweepstakeQuery(new MobileApi.Dto.Parameters.Settings.SweepstakeParams(), _cachedValidationService);
                return await ExecuteCachedRequestAsync(sweepstakeQuery, mode);
            }
            catch (Core.Services.Rest.RefreshTokenInvalidException e)
            {
                // Only RefreshTokenInvalidException is caught; other exceptions reach the caller.
                // The returned response leaves Succeed and Value unset and puts the text in
                // ErrorMessage.Message rather than Error.Message.
                Logger.Error(
                    "Failed to fetch sweepstakes data due to invalid refresh token.",
                    e);
                // In this case we should not perform subsequent requests
                // to the server which could invalidate an existing session.

                return new Response<MobileApi.Dto.Interfaces.Settings.ISweepstake>()
                {
                    Error = new Error
                    {
                        ErrorMessage = new ErrorMessage
                        {
                            Message = "Failed to fetch sweepstakes data due to invalid refresh token."
                        }
                    }
                };
            }
        }
    }
}
