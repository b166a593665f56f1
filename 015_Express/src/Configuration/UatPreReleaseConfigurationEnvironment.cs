/*
 * Settings for the UAT pre-release environment: its own API host and database file, with paths
 * joined from the injected platform provider's directories on each read.
 */
using Express.Services.Support;
using System.IO;
using System.Threading.Tasks;

namespace Express.Configuration
{
    public class UatPreReleaseConfigurationEnvironment : IConfigurationEnvironment
    {
        private readonly IPlatformProviderService _platformProvider;

        /// <summary>
        /// This database name is distinct from the test and UAT files, so data cached here stays
        /// apart from theirs in the same directory.
        /// </summary>
        private readonly string DatabaseName = "express_uat_prerelease.db3";
        public UatPreReleaseConfigurationEnvironment(IPlatformProviderService platformProvider)
        {
            _platformProvider = platformProvider;
        }


        /// <summary>
        /// The host is a separate mobile API address, not the UAT jobs host, so requests go to a
        /// different server than the UAT environment uses.
        /// </summary>
        public string BaseWebApiAddress
        {
            get
            {
                return "https://uat-mobileapi-prerelease.staffing.example";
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
        /// This debug file name is shared with the other environment classes, so their debug logs
        /// resolve to the same file.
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

        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath) => _platformProvider.GetStorageFileInfoAsync(filePath);

        /// <summary>
        /// The constants object is recreated on each read; the debug view stays disabled.
        /// </summary>
        public IAnalyticsConstants AnalyticsConstants { get => new GoogleAnalyticsConstants(); }

        public bool DebugViewEnabled { get { return false; } }
    }
}
