// Stand-in for android.os.SystemClock.
namespace Android.OS
{
    public static class SystemClock
    {
        static readonly System.Diagnostics.Stopwatch up = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// Android's sleep keeps going through interrupts, but here an interrupt ends it with
        /// ThreadInterruptedException.
        /// </summary>
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }
}
