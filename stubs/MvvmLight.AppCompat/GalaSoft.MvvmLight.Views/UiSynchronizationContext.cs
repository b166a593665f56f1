// Stand-in for the UI synchronization context Xamarin.Android gives the main thread, which the AppCompat activities
// run on: awaits on the UI thread resume there (posted to the host's UI queue).
using System.Threading;
using Android.Runtime;

namespace GalaSoft.MvvmLight.Views
{
    internal class UiSynchronizationContext : SynchronizationContext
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
