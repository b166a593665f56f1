/*
 * Names the two supported platforms and declares platform-specific hooks. These cover database and
 * cache paths, the app version, file info, an HttpClient per base URL, mail client support and a
 * fallback app store URL.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Express.Services.Support
{
    public enum Platform
    {
        iOS,
        Android,
    }

    public interface IPlatformProviderService
    {
        string FallbackAppStoreUrl { get; }

        string GetDatabaseDictionaryPath();

        string GetCacheDictionaryPath();

        bool TryGetVersionNumber(out string version);

        Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath);

        HttpClient GetHttpClient(string baseUrl);

        Platform GetPlatform();

        bool IsMailClientSupported();
    }
}
