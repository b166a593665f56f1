// Stand-in for Android.Bluetooth.GattWriteType (write mode of a characteristic).
namespace Android.Bluetooth
{
    public enum GattWriteType
    {
        NoResponse = 1,
        Default = 2,
        Signed = 4
    }
}
