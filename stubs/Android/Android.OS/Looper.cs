// Stand-in for android.os.Looper: the main looper is the host's UI queue.
namespace Android.OS
{
    public class Looper : Java.Lang.Object
    {
        static readonly Looper main = new Looper();
        public static Looper MainLooper => main;
        public static void Prepare() { }
        public static void Loop() { }
        public Java.Lang.Thread Thread => null;
    }
}
