/*
 * Declares permission queries and requests over Xamarin.Essentials permission types; the
 * BasePermission and new() constraint matches what Permissions.CheckStatusAsync<T> and
 * RequestAsync<T> require, and the static using lets BasePermission be written unqualified.
 */
using System.Threading.Tasks;
using Xamarin.Essentials;
using static Xamarin.Essentials.Permissions;

namespace Express.Interfaces
{
    public interface IPermissionsService
    {
        Task<PermissionStatus> GetPermissionStatusAsync<T>()
            where T : BasePermission, new();

        Task<bool> WasPermissionRequested<T>()
            where T : BasePermission, new();

        Task<bool> IsPermissionGranted<T>()
            where T : BasePermission, new();

        Task<bool> RequestPermission<T>()
            where T : BasePermission, new();

        Task<bool> IsNotificationPermissionGranted();

        Task<bool> CanAskForPermission<T>()
            where T : BasePermission, new();
    }
}
