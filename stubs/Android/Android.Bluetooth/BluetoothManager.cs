// Stand-in for android.bluetooth.BluetoothManager (Context.BluetoothService): hands out the one adapter.
namespace Android.Bluetooth
{
    public class BluetoothManager : Java.Lang.Object
    {
        public BluetoothAdapter Adapter => BluetoothAdapter.DefaultAdapter;
    }
}
