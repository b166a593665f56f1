/*
 * Opens Android system settings screens (this app's details, Wi-Fi, location sources) by starting
 * intents from the activity the CrossCurrentActivity plugin currently tracks. Each Open method
 * returns true once its background task has finished. Both Can methods return true on every call.
 */
using System.Threading.Tasks;
using Android.Content;
using Express.Interfaces;
using Plugin.CurrentActivity;

namespace Express.Droid.Services
{
    public class DeviceSettingsService : IDeviceSettingsService
    {
        public bool CanOpenAppSettings()
        {
            return true;
        }

        public async Task<bool> OpenAppSettings()
        {
            await Task.Run(() =>
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionApplicationDetailsSettings);
                intent.AddCategory(Intent.CategoryDefault);
                // The "package:" URI aims the details screen at this app rather than at the
                // general application list.
                intent.SetData(Android.Net.Uri.Parse("package:" + Android.App.Application.Context.PackageName));
                intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.ExcludeFromRecents);
                // The null-conditional chain means that when no current activity is tracked, no
                // intent is started.
                CrossCurrentActivity.Current?.Activity?.StartActivity(intent);
            });

            return true;
        }

        public bool CanOpenWiFiSettings()
        {
            return true;
        }

        public async Task<bool> OpenWiFiSettings()
        {
            await Task.Run(() =>
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionWifiSettings);
                intent.AddCategory(Intent.CategoryDefault);                
                // No data URI is needed here because the Wi-Fi screen is system-wide and not tied
                // to this app.
                CrossCurrentActivity.Current?.Activity?.StartActivity(intent);
            });

            return true;
        }

        public async Task<bool> OpenLocationSettings()
        {
            await Task.Run(() =>
            {
                Intent intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                CrossCurrentActivity.Current?.Activity?.StartActivity(intent);
            });

            return true;
        }
    }
}
