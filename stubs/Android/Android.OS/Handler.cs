// Stand-in for android.os.Handler: posts go to the host's UI queue (delayed ones when due).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.OS
{
    public class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;
        readonly HashSet<object> removed = new HashSet<object>();

        public Handler() { }
        /// <summary>
        /// The looper is ignored: posts still go to the host's UI queue.
        /// </summary>
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public Handler(Looper looper, Action<Message> handler) { callback = handler; }
        protected Handler(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// Always the main looper, even for a Handler built with another looper on Android.
        /// </summary>
        public Looper Looper => Looper.MainLooper;

        public virtual void HandleMessage(Message msg) { callback?.Invoke(msg); }

        void Enqueue(object key, Action a, long delay)
        {
            lock (removed) removed.Remove(key);
            ActivityThread.Post(() => { lock (removed) if (removed.Contains(key)) return; a(); }, delay);
        }

        public bool Post(Action action) { Enqueue(action, action, 0); return true; }
        public bool Post(Java.Lang.IRunnable r) { Enqueue(r, r.Run, 0); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Enqueue(action, action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) { Enqueue(r, r.Run, delayMillis); return true; }

        public bool SendMessage(Message msg) { msg.Target = this; Enqueue(msg, () => HandleMessage(msg), 0); return true; }
    }
}
