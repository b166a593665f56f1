// Stand-in for android.hardware.usb.UsbManager (the code imports this namespace; no member is called).
namespace Android.Hardware.Usb
{
    public class UsbManager { }
}
