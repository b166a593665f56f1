// Stand-in for android.os.Binder: a local IBinder object.
namespace Android.OS
{
    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
