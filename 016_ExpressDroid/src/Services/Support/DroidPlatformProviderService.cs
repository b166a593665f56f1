/*
 * Supplies Android-specific values to shared code: folder paths under the Personal special folder,
 * HTTP clients cached by base URL, file details, the installed version name, and whether a mail
 * app can send messages. The path getters create their folder on every call, so callers always
 * receive an existing directory. The version lookup depends on the top activity resolved from the
 * MvvmCross IoC container and reports failure when there is none.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Express.Services.Rest;
using Express.Services.Support;
using Express.Extensions;
using Express.Droid.Helpers;
using Environment = System.Environment;
using MvvmCross;
using MvvmCross.Platforms.Android;

namespace Express.Droid.Services.Support
{
    public class DroidPlatformProviderService : IPlatformProviderService
    {
        /// <summary>
        /// Holds one client per base URL string, reused across calls. Keys are compared as exact
        /// strings, so a trailing slash makes a separate entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, HttpClient> _httpClients =
            new ConcurrentDictionary<string, HttpClient>();

        public string FallbackAppStoreUrl => "https://play.google.com/store/apps/details?id=me.ralsavan.fenvonor";

        public string GetCacheDictionaryPath()
        {
            string libPath = GetLibraryPath();
            string path = Path.Combine(libPath, "FileCache");
            Directory.CreateDirectory(path);

            return path;
        }

        public string GetDatabaseDictionaryPath()
        {
            string libPath = GetLibraryPath();
            string path = Path.Combine(libPath, "Database");
            Directory.CreateDirectory(path);

            return path;
        }

        public HttpClient GetHttpClient(string baseUrl)
        {
            if (_httpClients.TryGetValue(baseUrl, out HttpClient client))
            {
                return client;
            }

            // An infinite Timeout disables HttpClient's own time limit, leaving any limit to
            // HttpTimeoutHandler.
            client = new HttpClient(new HttpTimeoutHandler())
            {
                Timeout = Timeout.InfiniteTimeSpan
            };
            // new Uri throws for a relative or malformed base URL, before anything is cached.
            client.BaseAddress = new Uri(baseUrl);

            _httpClients.TryAdd(baseUrl, client);

            return client;
        }

        public Task<StorageFileInfo> GetStorageFileInfoAsync(string filePath)
        {
            FileInfo file = new FileInfo(filePath);
            // Missing and zero-length files both give a null result. The check runs synchronously
            // and is wrapped in a completed task.
            if (file.Exists && file.Length > 0)
            {
                return Task.FromResult(new StorageFileInfo(file.LastWriteTimeUtc, filePath, file.Length));
            }

            return Task.FromResult<StorageFileInfo>(null);
        }

        private static string GetLibraryPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public bool TryGetVersionNumber(out string version)
        {
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>()?.Activity;
            if (activity == null)
            {
                version = string.Empty;
                return false;
            }

            // A null PackageManager or package info leaves version null before the empty check.
            version = activity.PackageManager?.GetPackageInfo(activity.PackageName, 0)?.VersionName;

            if(version.IsNullOrEmpty())
            {
                version = string.Empty;
                return false;
            }

            return true;
        }

        public Platform GetPlatform()
        {
            return Platform.Android;
        }

        public bool IsMailClientSupported()
        {
            //Lets check if mail client has been set up:
            var mailToIntent = new Intent(Intent.ActionSendto);
            mailToIntent.SetData(CreateDroidUri.CreateMailUri("test@test.com", "test"));

            // check to see if this intent can actually be handled
            var mailClientIntent = new Intent(Intent.ActionSend);
            mailClientIntent.SetType("message/rfc822");

            var packageManager = Application.Context.PackageManager;

            var popupMailCient = packageManager.QueryIntentActivities(mailToIntent, PackageInfoFlags.MatchDefaultOnly);
            var mailClients = packageManager.QueryIntentActivities(mailClientIntent, PackageInfoFlags.MatchDefaultOnly);

            // Returns true only when some app handles both the mail URI and the rfc822 send
            // intent, with apps matched by process name through ResolveInfoComparer.
            return popupMailCient.Intersect(mailClients, new ResolveInfoComparer()).Any();
        }

        /// <summary>
        /// Two entries are equal when their activity's process name matches ignoring case. Without
        /// a process name, the hash falls back to the object's own hash.
        /// </summary>
        internal class ResolveInfoComparer : IEqualityComparer<ResolveInfo>
        {
            public bool Equals(ResolveInfo x, ResolveInfo y) =>
                string.Equals(x?.ActivityInfo?.ProcessName, y?.ActivityInfo?.ProcessName, StringComparison.OrdinalIgnoreCase);

            public int GetHashCode(ResolveInfo obj) =>
                obj.ActivityInfo?.ProcessName?.GetHashCode() ?? obj.GetHashCode();
        }
    }
}
