// Host side of the Xamarin.Essentials stand-in (no such type in Xamarin.Essentials): what the device would report.
// Devices report nothing unless a test feeds them: network as the machine has it, permission requests
// answered with PermissionAnswer; pages the app opens are recorded.
using System;
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class EssentialsHost
    {
        private static NetworkAccess? _networkOverride;

        /// <summary>What the user answers when a permission is requested.</summary>
        public static PermissionStatus PermissionAnswer { get; set; } = PermissionStatus.Granted;

        /// <summary>Pages and apps the app asked to open (Browser.OpenAsync), in order.</summary>
        public static List<Uri> OpenedUris { get; } = new List<Uri>();

        /// <summary>Puts the device back as new: permissions not asked, machine network, no preferences.</summary>
        public static void Reset()
        {
            PermissionAnswer = PermissionStatus.Granted;
            Permissions.BasePlatformPermission.ClearStatuses();
            lock (OpenedUris)
            {
                OpenedUris.Clear();
            }

            NetworkOverride = null;
            Preferences.Clear();
        }

        /// <summary>When set, Connectivity reports this instead of the machine's network (and raises its change event).</summary>
        public static NetworkAccess? NetworkOverride
        {
            get => _networkOverride;
            set
            {
                _networkOverride = value;
                Connectivity.OnConnectivityChanged();
            }
        }
    }
}
