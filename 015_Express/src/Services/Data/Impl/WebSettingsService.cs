/*
 * Loads web, feature and maintenance settings, each through a different request path. Web settings
 * use CachedRequestMode.Cached, feature settings use BackendCached, and maintenance settings go
 * through ExecuteRequestForMaintenanceDataAsync. GetCachedSettings reads the stored web settings
 * from the local database without any request.
 */
using System.Threading.Tasks;
using Express.Services.Data.Impl.Rest;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Queries;
using Express.Services.Support;
using Express.MobileApi.Dto.Parameters.Settings;
using Serilog;
using Express.Core.Services.Rest;
using Express.Interfaces;

namespace Express.Services.Data.Impl
{
    public class WebSettingsService : DataServiceBase, IWebSettingsService
    {
        /// <summary>
        /// Given to the settings and feature queries; the maintenance query is built without it.
        /// </summary>
        private readonly ICacheValidationService cacheValidationService;

        private string BaseUrl => ConfigurationService.GetCurrentConfiguration().BaseWebApiAddress;

        /// <summary>
        /// Every dependency except the cache validation service goes unchanged to DataServiceBase.
        /// </summary>
        public WebSettingsService(
            IHeadersProviderService headersProviderService,
            ITokenRefreshService tokenRefreshService,
            ISecureStoreService secureStoreService,
            ISerializer serializer,
            IDatabaseContextFactory databaseContextFactory,
            IConfigurationService configurationService,
            IRestClientFactory restClientFactory,
            IConnectivityService connectivityService,
            ILogger logger,
            IFileCache fileCache,
            ICacheValidationService cacheValidationService)
            : base(headersProviderService, tokenRefreshService, secureStoreService, serializer, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
        {
            this.cacheValidationService = cacheValidationService;
        }

        public async Task<Response<ISettingsResponse>> GetSettingsAsync()
        {
            var settingsQuery = new GetSettingsQuery(new SettingsParams(), cacheValidationService);

            // The mode is fixed here, so callers cannot choose it.
            return await ExecuteCachedRequestAsync(settingsQuery, CachedRequestMode.Cached);
        }

        public async Task<ISettingsResponse> GetCachedSettings()
        {
            // Opened read-only and disposed only after the awaited read completes.
            using (var databaseContext = DatabaseContextFactory.CreateContext(DatabaseAccess.Read))
            {
                return await databaseContext.DatabaseService.GetWebSettings();
            }
        }

        public async Task<Response<IFeatureSettingResponse>> GetFeatureSettingsAsync()
        {
            // Each call builds a fresh query with empty FeatureSettingsParams.
            var featureQuery = new GetFeatureSettingsQuery(new FeatureSettingsParams(), cacheValidationService);

            return await ExecuteCachedRequestAsync(featureQuery, CachedRequestMode.BackendCached);
        }

        public async Task<Response<IMaintenanceSettingsResponse>> GetMaintenanceSettingsAsync()
        {
            // Built without cache validation and sent through
            // ExecuteRequestForMaintenanceDataAsync instead of ExecuteCachedRequestAsync.
            var maintenanceSettingsQuery = new GetMaintenanaceSettingsQuery(new MaintenanceSettingsParams());

            return await ExecuteRequestForMaintenanceDataAsync(maintenanceSettingsQuery);
        }
    }
}
