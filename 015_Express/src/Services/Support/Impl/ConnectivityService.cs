/*
 * Reads network state from Xamarin.Essentials and decides whether the current link counts as
 * supported: any Wi-Fi profile qualifies, and otherwise only the listed 3G/4G cellular types do.
 * Platform connectivity changes are passed on as a plain bool event.
 */
using Express.Interfaces;
using Xamarin.Essentials;
using System;
using System.Linq;

namespace Express.Services.Support.Impl
{
    public class ConnectivityService : IConnectivityService
    {
        private IConnectionRecognitionService _connectionRecognitionService;
        public ConnectivityService(IConnectionRecognitionService connectionRecognitionService)
        {
            // The service never unsubscribes, so this static platform event keeps the instance
            // referenced for the life of the app.
            Connectivity.ConnectivityChanged += Current_ConnectivityChanged;
            _connectionRecognitionService = connectionRecognitionService;
        }

        /// <summary>
        /// Only full internet access counts, so constrained or local-only access gives false.
        /// </summary>
        public bool IsConnected => Connectivity.NetworkAccess == NetworkAccess.Internet;
        public bool IsConnectedToWiFi => Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi);
        public event EventHandler<bool> ConnectivityChanged;

        private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            // Subscribers get true only when the new access level is full internet.
            ConnectivityChanged?.Invoke(this, e.NetworkAccess == NetworkAccess.Internet);
        }

        public bool IsConnectedToSupportedNetwork()
        {
            // The checks run in order: no internet gives false, a Wi-Fi profile gives true
            // whatever the cellular type is, and only after that is the cellular type requested.
            if (IsConnected) {
                if (IsConnectedToWiFi) {
                    return true;
                }
                // For example, internet over LTE returns true, while any type not listed here
                // falls through to default and returns false.
                switch (_connectionRecognitionService.CurrentCellularNetworkType()) {
                    case CellularNetworkType.Umts:
                    case CellularNetworkType.EvdoB:
                    case CellularNetworkType.Hsdpa:
                    case CellularNetworkType.Hsupa:
                    case CellularNetworkType.Hspap:
                    case CellularNetworkType.Ehrpd:
                    case CellularNetworkType.Lte:
                        return true;
                    default:
                        return false;
                }
            }
            return false;
        }
    }
}
