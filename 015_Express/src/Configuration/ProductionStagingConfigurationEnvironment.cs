/*
 * Configuration for the production staging environment. It takes the API address from
 * ApiAddressSetting, keeps its data in express_prod_staging.db3 and leaves the debug view off.
 * Paths, the cache folder and file details all come from the injected platform provider on every
 * access, so this object holds nothing but the provider.
 */
using Express.Services.Support;
using System.IO;
using System.Threading.Tasks;

namespace Express.Configuration
{
    public class ProductionStagingConfigurationEnvironment : IConfigurationEnvironment
    {
        private readonly IPlatformProviderService _platformProvider;

        private readonly string DatabaseName = "express_prod_staging.db3";
        public ProductionStagingConfigurationEnvironment(IPlatformProviderService platformProvider)
        {
            _platformProvider = platformProvider;
        }

        /// <summary>
        /// The address of this server is not part of the code: it is the ApiAddressSetting.
        /// </summary>
        public string BaseWebApiAddress
        {
            get
            {
                return ApiAddressSetting.BaseWebApiAddress;
            }
        }

        public string DatabasePath
        {
            get
            {
                return Path.Combine(_platformProvider.GetDatabaseDictionaryPath(), DatabaseName);
            }
        }

        /// <summary>
        /// The other environments use the same logger file name, so if the platform's database
        /// folder is the same, every environment writes to one log database.
        /// </summary>
        private readonly string DebugDatabaseName = "logger_express.db3";
        public string DebugDatabasePath
        {
            get
            {
                return Path.Combine(_platformProvider.GetDatabaseDictionaryPath(), DebugDatabaseName);
            }
        }

        public string Name
        {
            get
            {
                return "Production Staging Environment";
            }
        }

        public string CachePath => _platformProvider.GetCacheDictionaryPath();

        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath) => _platformProvider.GetStorageFileInfoAsync(filePath);

        public IAnalyticsConstants AnalyticsConstants { get => new GoogleAnalyticsConstants(); }

        /// <summary>
        /// Staging returns false, as production does. Only the development environment returns
        /// true.
        /// </summary>
        public bool DebugViewEnabled { get { return false; } }
    }
}
