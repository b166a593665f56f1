/*
 * Declares an async download from a URL that returns a string.
 */
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface IDownloaderService
    {
        Task<string> DownloadFile(string url);
    }
}
