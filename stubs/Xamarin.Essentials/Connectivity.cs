// Stand-in for Xamarin.Essentials.Connectivity: reports this machine's network interfaces (Internet when a
// non-loopback interface is up, Local with only loopback), or EssentialsHost.NetworkOverride when a test sets it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        private static EventHandler<ConnectivityChangedEventArgs> _connectivityChanged;

        public static NetworkAccess NetworkAccess
        {
            get
            {
                if (EssentialsHost.NetworkOverride.HasValue)
                    return EssentialsHost.NetworkOverride.Value;

                var up = UpInterfaces().ToList();
                if (up.Any(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback))
                    return NetworkAccess.Internet;

                return up.Any() ? NetworkAccess.Local : NetworkAccess.None;
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles
        {
            get
            {
                if (EssentialsHost.NetworkOverride.HasValue)
                {
                    return EssentialsHost.NetworkOverride.Value == NetworkAccess.None
                        ? Enumerable.Empty<ConnectionProfile>()
                        : new[] { ConnectionProfile.Unknown };
                }

                // Interface types map only to WiFi, Ethernet or Unknown here, so Bluetooth and
                // Cellular never appear, unlike on a device.
                return UpInterfaces()
                    .Where(i => i.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .Select(i => i.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi
                        : i.NetworkInterfaceType == NetworkInterfaceType.Ethernet ? ConnectionProfile.Ethernet
                        : ConnectionProfile.Unknown)
                    .Distinct()
                    .ToList();
            }
        }

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                if (_connectivityChanged == null)
                    NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
                _connectivityChanged += value;
            }
            remove
            {
                _connectivityChanged -= value;
                if (_connectivityChanged == null)
                    NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
            }
        }

        internal static void OnConnectivityChanged()
        {
            _connectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
        }

        private static void OnNetworkAddressChanged(object sender, EventArgs e) => OnConnectivityChanged();

        private static IEnumerable<NetworkInterface> UpInterfaces()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces().Where(i => i.OperationalStatus == OperationalStatus.Up || i.NetworkInterfaceType == NetworkInterfaceType.Loopback);
            }
            catch (NetworkInformationException)
            {
                return Enumerable.Empty<NetworkInterface>();
            }
        }
    }
}
