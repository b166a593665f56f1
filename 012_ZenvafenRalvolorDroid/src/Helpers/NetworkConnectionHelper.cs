/*
 * Android network check behind the core INetworkConnectionHelper interface, answered from the
 * system ConnectivityManager's active network.
 */
using Android.App;
using Android.Net;
using Zenvafen.Ralvolor.Core.Helpers;

namespace Zenvafen.Ralvolor.Droid.Helpers
{
    public class NetworkConnectionHelper : INetworkConnectionHelper
    {
        /// <summary>
        /// Check if device is connected to any network platform
        /// </summary>
        public bool CheckNetworkConnection()
        {
            var connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(
                Android.Content.Context.ConnectivityService);

            var activeConnection = connectivityManager.ActiveNetworkInfo;
            // With no active network the result is false. A network that is still connecting also
            // counts as true.
            return (activeConnection != null) && activeConnection.IsConnectedOrConnecting;
        }
    }
}
