// Stand-in for java.lang.Thread (a .NET thread underneath).
using System;

namespace Java.Lang
{
    public class Thread : Object, IRunnable
    {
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
