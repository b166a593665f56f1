// Stand-in for Android.Bluetooth.GattServiceType (primary or secondary service).
namespace Android.Bluetooth
{
    public enum GattServiceType
    {
        Primary = 0,
        Secondary = 1
    }
}
