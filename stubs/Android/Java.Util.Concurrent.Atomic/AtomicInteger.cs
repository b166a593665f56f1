// Stand-in for java.util.concurrent.atomic.AtomicInteger.
using System.Threading;

namespace Java.Util.Concurrent.Atomic
{
    /// <summary>
    /// An int read and written with volatile and compare-and-set semantics.
    /// </summary>
    public class AtomicInteger : Java.Lang.Object
    {
        private int value;
        public AtomicInteger(int initialValue) { value = initialValue; }
        public int Get() => Volatile.Read(ref value);
        public void Set(int newValue) => Volatile.Write(ref value, newValue);
        public bool CompareAndSet(int expect, int update) => Interlocked.CompareExchange(ref value, update, expect) == expect;
    }
}
