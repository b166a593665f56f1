// Stand-in for java.lang.Thread (a .NET thread underneath).
using System;

namespace Java.Lang
{
    public class Thread : Object, IRunnable
    {
        static readonly System.Threading.ThreadLocal<Thread> current = new System.Threading.ThreadLocal<Thread>(() => new Thread { Id = System.Environment.CurrentManagedThreadId });
        /// <summary>The thread running the caller; Id is the managed thread id (the UI thread's is 1 only when it is the first thread).</summary>
        public static Thread CurrentThread() => current.Value;
        public long Id { get; private set; }
        readonly Action action;
        System.Threading.Thread thread;
        public Thread() { }
        public Thread(Action runHandler) { action = runHandler; }
        public Thread(IRunnable runnable) { action = runnable.Run; }
        public virtual void Run() { action?.Invoke(); }
        public void Start()
        {
            thread = new System.Threading.Thread(() => Run()) { IsBackground = true };
            thread.Start();
        }
        public void Join() => thread?.Join();
        public void Interrupt() => thread?.Interrupt();
        public bool IsAlive => thread != null && thread.IsAlive;
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }
}
