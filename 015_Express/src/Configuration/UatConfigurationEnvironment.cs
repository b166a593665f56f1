/*
 * Settings for the UAT environment: a fixed API base address and name, plus database and cache
 * paths that are recomputed from the injected platform provider's directories on every read.
 */
using Express.Services.Support;
using System.IO;
using System.Threading.Tasks;

namespace Express.Configuration
{
    public class UatConfigurationEnvironment : IConfigurationEnvironment
    {
        private readonly IPlatformProviderService _platformProvider;

        /// <summary>
        /// This file name differs from the test and pre-release files, which keeps UAT's local data
        /// in its own database file.
        /// </summary>
        private readonly string DatabaseName = "express_uat.db3";
        public UatConfigurationEnvironment(IPlatformProviderService platformProvider)
        {
            _platformProvider = platformProvider;
        }

        public string BaseWebApiAddress
        {
            get
            {
                return "https://jobs-uat.staffing.example";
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
        /// This name is the same in all three environment classes, so within one provider directory
        /// they share one debug log database.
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
                return "UAT Environment";
            }
        }

        public string CachePath => _platformProvider.GetCacheDictionaryPath();

        /// <summary>
        /// Storage file lookups go straight to the provider, which performs the work.
        /// </summary>
        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath) => _platformProvider.GetStorageFileInfoAsync(filePath);

        /// <summary>
        /// A new constants object is created per read. The debug view below is fixed off.
        /// </summary>
        public IAnalyticsConstants AnalyticsConstants { get => new GoogleAnalyticsConstants(); }


        public bool DebugViewEnabled { get { return false; } }
    }
}
