// Stand-in for android.content.BroadcastReceiver: registered receivers get the broadcasts whose action matches.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Content
{
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        static readonly List<(BroadcastReceiver r, IntentFilter f)> registered = new List<(BroadcastReceiver, IntentFilter)>();

        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract void OnReceive(Context context, Intent intent);

        public static void Register(BroadcastReceiver r, IntentFilter f) { lock (registered) registered.Add((r, f)); }
        public static void Unregister(BroadcastReceiver r) { lock (registered) registered.RemoveAll(x => x.r == r); }
        public static void Broadcast(Context context, Intent intent)
        {
            List<BroadcastReceiver> targets;
            // Only actions are compared; Android also checks the filter's categories and data, so
            // some filters receive more here.
            lock (registered) targets = registered.Where(x => x.f.Actions.Contains(intent.Action)).Select(x => x.r).ToList();
            foreach (var r in targets) ActivityThread.RunOnUi(() => r.OnReceive(context, intent));
        }
    }
}
