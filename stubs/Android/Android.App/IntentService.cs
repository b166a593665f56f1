// Stand-in for android.app.IntentService: each start intent is handled by OnHandleIntent on a worker thread.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.App
{
    public abstract class IntentService : Service
    {
        protected IntentService() { }
        protected IntentService(string name) { Name = name; }
        protected IntentService(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Name { get; }

        protected abstract void OnHandleIntent(Intent intent);

        public override StartCommandResult OnStartCommand(Intent intent, [GeneratedEnum] StartCommandFlags flags, int startId)
        {
            ActivityThread.BeginWork();
            // Each intent runs on its own pool task, so intents can run at once; Android handles
            // them one at a time on one worker thread.
            System.Threading.Tasks.Task.Run(() => { try { OnHandleIntent(intent); } finally { ActivityThread.EndWork(); } });
            return StartCommandResult.NotSticky;
        }

        public override IBinder OnBind(Intent intent) => null;
    }
}
