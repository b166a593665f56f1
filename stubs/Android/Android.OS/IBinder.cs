// Stand-in for android.os.IBinder.
namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject { }
}
