// Stand-in for android.bluetooth.le.ScanCallback (the API-21 scan callback). Apps here import the namespace but scan with
// BluetoothAdapter.StartLeScan, so it has no members.
namespace Android.Bluetooth.LE
{
    public abstract class ScanCallback : Java.Lang.Object
    {
    }
}
