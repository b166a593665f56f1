// Stand-in for the synchronization context Xamarin.Android gives the main thread: awaits started on the UI thread
// resume there (posted to the host's UI queue). The host sets it on the thread that runs the UI.
using System.Threading;

namespace Android.Runtime
{
    public class UiSynchronizationContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state)
        {
            ActivityThread.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (ActivityThread.IsUiThread)
            {
                d(state);
                return;
            }

            using (var done = new ManualResetEventSlim())
            {
                ActivityThread.Post(() => { try { d(state); } finally { done.Set(); } });
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy()
        {
            return new UiSynchronizationContext();
        }
    }
}
