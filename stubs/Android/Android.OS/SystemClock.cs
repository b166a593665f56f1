// Stand-in for android.os.SystemClock.
namespace Android.OS
{
    public static class SystemClock
    {
        static readonly System.Diagnostics.Stopwatch up = System.Diagnostics.Stopwatch.StartNew();
        public static long ElapsedRealtime() => up.ElapsedMilliseconds;
        public static long UptimeMillis() => up.ElapsedMilliseconds;
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }
}
