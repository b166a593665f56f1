// Stand-in for android.os.PowerManager: wake locks only count holds.
namespace Android.OS
{
    public class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

        public class WakeLock : Java.Lang.Object
        {
            int count;
            public WakeLock(string tag) { Tag = tag; }
            public string Tag { get; }
            public void Acquire() => count++;
            /// <summary>
            /// The timeout is ignored; Android releases the hold when it runs out.
            /// </summary>
            public void Acquire(long timeout) => count++;
            public void Release() { if (count == 0) throw new Java.Lang.Exception("WakeLock under-locked " + Tag); count--; }
        }
    }

    [System.Flags]
    public enum WakeLockFlags
    {
        Partial = 1, ScreenDim = 6, ScreenBright = 10, Full = 26, ProximityScreenOff = 32,
        AcquireCausesWakeup = 268435456, OnAfterRelease = 536870912
    }
}
