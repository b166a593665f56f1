// Stand-in for android.bluetooth.BluetoothProfile connection states (Xamarin's ProfileState).
namespace Android.Bluetooth
{
    public enum ProfileState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 2,
        Disconnecting = 3
    }
}
