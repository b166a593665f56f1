// Stand-in for android.net.NetworkInfo.
namespace Android.Net
{
    public class NetworkInfo : Java.Lang.Object
    {
        public ConnectivityType Type { get; set; } = ConnectivityType.Mobile;

        public NetworkInfo(bool connected) { IsConnected = connected; }
        public bool IsConnected { get; }
        public bool IsConnectedOrConnecting => IsConnected;
    }
}
