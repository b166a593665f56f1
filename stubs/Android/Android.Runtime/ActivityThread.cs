// Stand-in machinery (no Android counterpart by this name in apps): the host's state — the UI thread's queue,
// the activity stack, shown dialogs, toasts and intents sent to other apps. The AndroidHost driver reads it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.Runtime
{
    public static class ActivityThread
    {
        static readonly object gate = new object();
        static readonly List<(DateTime due, Action action)> queue = new List<(DateTime, Action)>();
        static int busy;

        /// <summary>The thread that runs the UI (set by the host); null when no host pumps the queue.</summary>
        public static Thread UiThread { get; set; }
        public static Assembly AppAssembly { get; set; }
        public static Application Application { get; set; }
        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Intent> SentIntents = new List<Intent>();
        public static readonly List<string> Output = new List<string>();
        /// <summary>Called for every line the host should print (toasts, dialogs, intents to other apps).</summary>
        public static Action<string> Print = s => { lock (Output) Output.Add(s); };
        /// <summary>When each fragment's view was put up (a growing number): the screen the app put up last is the one in front.</summary>
        public static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Android.Views.View, object> ShownOrder = new System.Runtime.CompilerServices.ConditionalWeakTable<Android.Views.View, object>();
        static long shown;
        internal static void PutUp(Android.Views.View view) => ShownOrder.AddOrUpdate(view, ++shown);

        public static Activity Current => Activities.LastOrDefault(a => !a.IsDestroyedInternal);
        public static Dialog CurrentDialog { get { lock (Dialogs) return Dialogs.LastOrDefault(d => d.IsShowing); } }

        public static bool IsUiThread => UiThread == null || Thread.CurrentThread == UiThread;

        public static void Post(Action action, long delayMillis = 0)
        {
            lock (gate) queue.Add((DateTime.UtcNow.AddMilliseconds(delayMillis), action));
        }

        /// <summary>Runs on the UI thread: inline when called there (or when no host pumps), else queued.</summary>
        public static void RunOnUi(Action action)
        {
            if (IsUiThread) action();
            else Post(action);
        }

        public static void BeginWork() { Interlocked.Increment(ref busy); }
        public static void EndWork() { Interlocked.Decrement(ref busy); }
        public static bool HasWork => Volatile.Read(ref busy) > 0;

        /// <summary>Runs queued actions that are due; returns true if any ran.</summary>
        public static bool RunDue()
        {
            bool any = false;
            while (true)
            {
                Action next = null;
                lock (gate)
                {
                    var now = DateTime.UtcNow;
                    int best = -1;
                    for (int i = 0; i < queue.Count; i++)
                        if (queue[i].due <= now && (best < 0 || queue[i].due < queue[best].due)) best = i;
                    if (best >= 0) { next = queue[best].action; queue.RemoveAt(best); }
                }
                if (next == null) return any;
                any = true;
                next();
            }
        }

        /// <summary>Pumps the UI queue until no background work is running and nothing is due (or the timeout passes).</summary>
        public static void Pump(int timeoutMillis = 10000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            while (true)
            {
                bool ran = RunDue();
                if (!ran && !HasWork) return;
                if (DateTime.UtcNow > end) return;
                if (!ran) Thread.Sleep(5);
            }
        }

        /// <summary>Pumps the UI queue (due actions and delayed ones as they fall due) for the given time.</summary>
        public static void Wait(int millis)
        {
            var end = DateTime.UtcNow.AddMilliseconds(millis);
            while (DateTime.UtcNow < end) { if (!RunDue()) Thread.Sleep(5); }
            RunDue();
        }

        public static void Reset()
        {
            lock (gate) queue.Clear();
            Activities.Clear(); Dialogs.Clear(); Toasts.Clear(); SentIntents.Clear();
            lock (Output) Output.Clear();
            Application = null;
        }

        // ---- activities ----

        public static Activity Launch(Intent intent, Activity caller, int requestCode = -1)
        {
            var type = intent.ComponentType;
            var act = (Activity)Java.Lang.Object.CreateInstance(type);
            act.Intent = intent;
            act.RequestCodeInternal = requestCode;
            act.CallerInternal = caller;
            act.AttachBaseContextInternal(Application ?? (Context)caller);
            var prev = Current;
            if ((intent.Flags & ActivityFlags.ClearTop) != 0)
            {
                var same = Activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                if (same != null)
                {
                    foreach (var a in Activities.SkipWhile(x => x != same).Skip(1).Reverse().ToList()) Destroy(a);
                    if ((intent.Flags & ActivityFlags.SingleTop) != 0) { same.Intent = intent; same.OnNewIntentInternal(intent); return same; }
                    Destroy(same);
                    prev = Current;
                }
            }
            if ((intent.Flags & ActivityFlags.ClearTask) != 0)
            {
                foreach (var a in Activities.ToList()) Destroy(a);
                prev = null;
            }
            if (prev != null) prev.PauseInternal();
            Activities.Add(act);
            act.CreateInternal(null);
            if (!act.IsFinishing)
            {
                act.StartInternal();
                act.ResumeInternal();
            }
            // an activity marked NoHistory is finished once the user leaves it for another, as on Android
            if (prev != null && !prev.IsDestroyedInternal && !act.IsFinishing && prev.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Destroy(prev);
            if (prev != null && !prev.IsDestroyedInternal) prev.StopInternal();
            return act;
        }

        /// <summary>Called (queued) after Activity.Finish: destroys it and brings back the one below.</summary>
        public static void CompleteFinish(Activity act)
        {
            if (act.IsDestroyedInternal) return;
            bool wasTop = act == Current;
            Destroy(act);
            if (act.CallerInternal != null && act.RequestCodeInternal >= 0 && !act.CallerInternal.IsDestroyedInternal)
                act.CallerInternal.ActivityResultInternal(act.RequestCodeInternal, act.ResultCodeInternal, act.ResultDataInternal);
            if (wasTop)
            {
                var top = Current;
                if (top != null && !top.IsFinishing) { top.RestartInternal(); top.ResumeInternal(); }
            }
        }

        static void Destroy(Activity act)
        {
            if (act.IsDestroyedInternal) return;
            act.FinishingInternal = true;
            List<Dialog> owned; lock (Dialogs) owned = Dialogs.Where(d => d.OwnerActivity == act).ToList();
            foreach (var d in owned) d.Dismiss();
            act.PauseInternal();
            act.StopInternal();
            act.DestroyInternal();
            Activities.Remove(act);
        }
    }
}
