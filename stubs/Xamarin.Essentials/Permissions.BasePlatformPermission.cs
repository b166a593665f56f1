// Stand-in for Xamarin.Essentials.Permissions.BasePlatformPermission: the status of each permission type is kept
// for the run; RequestAsync records the host's answer.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static partial class Permissions
    {
        public class BasePlatformPermission : BasePermission
        {
            private static readonly ConcurrentDictionary<Type, PermissionStatus> Statuses = new ConcurrentDictionary<Type, PermissionStatus>();

            public override Task<PermissionStatus> CheckStatusAsync()
            {
                // Before any RequestAsync this gives Unknown, unlike the library on Android, which
                // asks the OS and gives Granted or Denied.
                return Task.FromResult(Statuses.TryGetValue(GetType(), out var status) ? status : PermissionStatus.Unknown);
            }

            public override Task<PermissionStatus> RequestAsync()
            {
                var status = EssentialsHost.PermissionAnswer;
                Statuses[GetType()] = status;
                return Task.FromResult(status);
            }

            internal static void ClearStatuses() => Statuses.Clear();

            public override bool ShouldShowRationale()
            {
                return Statuses.TryGetValue(GetType(), out var status) && status == PermissionStatus.Denied;
            }
        }
    }
}
