// Stand-in for android.hardware.Camera (no member is used; the namespace is named in usings).
namespace Android.Hardware
{
    public class Camera : Java.Lang.Object
    {
    }
}
