/*
 * Downloads a URL into the app cache directory under the URL's file name and exposes completion as
 * a task that yields the local path. The completed event sets the path without inspecting its
 * event args. A synchronous failure, such as an invalid URI, is logged and the task is cancelled,
 * so awaiting it throws.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Express.Interfaces;
using Serilog;
using Xamarin.Essentials;

namespace Express.Services
{
    public class DownloaderService : IDownloaderService
    {
        ILogger _logger;

        public DownloaderService(ILogger logger)
        {
            _logger = logger;
        }

        public Task<string> DownloadFile(string url)
        {
            var tcs = new TaskCompletionSource<string>();
            try
            {
                var pathToNewFile = Path.Combine(FileSystem.CacheDirectory, Path.GetFileName(url));
                var webClient = new WebClient();
                webClient.DownloadFileCompleted += (s, e) => tcs.TrySetResult(pathToNewFile);
                webClient.DownloadFileAsync(new Uri(url), pathToNewFile);
            }
            catch (Exception ex)
            {
                _logger.Error($"Download failed: {ex}");
                tcs.SetCanceled();
            }

            return tcs.Task;
        }
    }
}
