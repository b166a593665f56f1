// Stand-in for android.app.Service: StartService creates the service once and calls OnStartCommand.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
        static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        int startId;

        protected Service() { }
        protected Service(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Application Application => ActivityThread.Application;
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public abstract IBinder OnBind(Intent intent);
        public virtual void OnDestroy() { }
        public virtual void OnTaskRemoved(Intent rootIntent) { }

        internal static ComponentName Start(Context context, Intent intent)
        {
            var t = intent.ComponentType;
            if (t == null || !typeof(Service).IsAssignableFrom(t)) return null;
            Service s;
            bool created = false;
            lock (running)
            {
                if (!running.TryGetValue(t, out s)) { s = (Service)Java.Lang.Object.CreateInstance(t); s.AttachBaseContext(context.ApplicationContext); running[t] = s; created = true; }
            }
            ActivityThread.RunOnUi(() => { if (created) s.OnCreate(); s.OnStartCommand(intent, 0, ++s.startId); });
            return new ComponentName(context, t);
        }

        internal static bool Stop(Intent intent)
        {
            Service s;
            lock (running) { if (intent.ComponentType == null || !running.TryGetValue(intent.ComponentType, out s)) return false; running.Remove(intent.ComponentType); }
            // OnDestroy runs on the caller's thread here, while OnCreate and OnStartCommand go
            // through RunOnUi; Android calls all three on the main thread.
            s.OnDestroy();
            return true;
        }

        public static Type[] RunningTypes() { lock (running) return new List<Type>(running.Keys).ToArray(); }
        public static Service Running(Type t) { lock (running) return running.TryGetValue(t, out var s) ? s : null; }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }
    [Flags] public enum StartCommandFlags { Redelivery = 1, Retry = 2 }
}
