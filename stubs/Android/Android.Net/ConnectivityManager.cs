// Stand-in for android.net.ConnectivityManager (Context.ConnectivityService): a network is active when this machine has a
// network interface that is up (the loopback counts: servers the apps talk to here run on 127.0.0.1).
using System.Linq;
using System.Net.NetworkInformation;

namespace Android.Net
{
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo =>
            NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                ? new NetworkInfo(true) : null;
    }
}
