// Stand-in for android.bluetooth.BluetoothGatt status codes (Xamarin's GattStatus).
namespace Android.Bluetooth
{
    public enum GattStatus
    {
        Success = 0,
        Failure = 257
    }
}
