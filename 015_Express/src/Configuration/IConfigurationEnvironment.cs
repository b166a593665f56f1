/*
 * Describes one deployment environment: its display name, web API base address, main database,
 * debug database and cache paths, storage file lookup, analytics limits and a debug-view switch.
 */
using Express.Services.Support;
using System.Threading.Tasks;

namespace Express.Configuration
{
    public interface IConfigurationEnvironment
    {
        string Name { get; }

        string BaseWebApiAddress { get; }

        string DatabasePath { get; }

        string DebugDatabasePath { get; }

        string CachePath { get; }

        Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath);

        IAnalyticsConstants AnalyticsConstants { get; }

        bool DebugViewEnabled { get; }
    }
}
