// Stand-in for Xamarin.Essentials.Browser: there is no browser here; the page asked for is recorded in
// EssentialsHost.OpenedUris.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            return OpenAsync(new Uri(uri), launchMode);
        }

        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchMode launchMode)
        {
            lock (EssentialsHost.OpenedUris)
            {
                EssentialsHost.OpenedUris.Add(uri);
            }

            return Task.FromResult(true);
        }
    }
}
