/*
 * Returns the active network's info from Android's connectivity system service, or null when no
 * network is active.
 */
using Android.Content;
using Android.Net;

namespace Express.Droid.Services
{
    using Express.Interfaces;

    public static class Connectivity
    {
        public static NetworkInfo GetNetworkInfo(Context context)
        {
            ConnectivityManager cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            return cm.ActiveNetworkInfo;
        }
    }
}
