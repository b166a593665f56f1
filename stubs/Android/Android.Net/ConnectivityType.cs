// Stand-in for the android.net.ConnectivityManager network types.
namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Wimax = 6, Ethernet = 9, Bluetooth = 7 }
}
