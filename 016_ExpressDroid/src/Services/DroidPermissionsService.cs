/*
 * Adds Android behaviour to the shared PermissionsService. Notification permission is read from
 * NotificationManagerCompat for the current activity. A permission that is not granted and was
 * never requested is reported as Unknown instead of the base status.
 */
using System.Threading.Tasks;
using AndroidX.Core.App;
using Express.Interfaces;
using Express.Services;
using Plugin.CurrentActivity;
using Serilog;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Express.Droid.Services
{
    public class DroidPermissionsService : PermissionsService
    {
        public DroidPermissionsService(ILogger logger, IKeyValueStoreService keyValueStore) : base(logger, keyValueStore)
        {
        }

        public override async Task<bool> IsNotificationPermissionGranted()
        {
            // A synchronous check wrapped in a completed task to fit the async contract.
            return await Task.FromResult(
                NotificationManagerCompat.From(CrossCurrentActivity.Current?.Activity).AreNotificationsEnabled());
        }

        public async override Task<PermissionStatus> GetPermissionStatusAsync<T>()
        {
            var baseStatus = await base.GetPermissionStatusAsync<T>();

            if (baseStatus == PermissionStatus.Granted)
            {
                return baseStatus;
            }

            var wasPermissionRequested = await base.WasPermissionRequested<T>();

            // For example, base Denied with WasPermissionRequested false gives Unknown, while
            // Denied with true stays Denied.
            return wasPermissionRequested ? baseStatus : PermissionStatus.Unknown;
        }
    }
}
