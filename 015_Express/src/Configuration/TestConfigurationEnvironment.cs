/*
 * Settings for the test environment: a fixed API base address and name, plus file paths built from
 * directories that the injected platform provider returns.
 */
using Express.Services.Support;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Express.Configuration
{
    public class TestConfigurationEnvironment : IConfigurationEnvironment
    {
        private readonly IPlatformProviderService _platformProvider;

        /// <summary>
        /// The main database file name is unique to this environment, so switching environments in
        /// the same directory opens a different file.
        /// </summary>
        private readonly string DatabaseName = "express_sit.db3";
        public TestConfigurationEnvironment(IPlatformProviderService platformProvider)
        {
            _platformProvider = platformProvider;
        }

        public string BaseWebApiAddress
        {
            get
            {
               return "https://jobs-test.staffing.example";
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
        /// This debug database name is the same in all three environment classes, so given the same
        /// provider directory they all resolve to one shared debug file.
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
                return "Test Environment";
            }
        }

        /// <summary>
        /// Every read calls the provider again rather than caching, as do both database paths.
        /// </summary>
        public string CachePath => _platformProvider.GetCacheDictionaryPath();

        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath) => _platformProvider.GetStorageFileInfoAsync(filePath);

        /// <summary>
        /// A new constants object is created on each read, so callers should not rely on getting
        /// the same instance twice.
        /// </summary>
        public IAnalyticsConstants AnalyticsConstants { get => new GoogleAnalyticsConstants(); }

        public bool DebugViewEnabled { get { return false; } }
    }
}
