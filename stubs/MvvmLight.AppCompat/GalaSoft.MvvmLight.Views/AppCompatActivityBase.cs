// Stand-in for JimBobBennett.MvvmLight.AppCompat.AppCompatActivityBase: an AppCompat activity that
// records itself as the current activity when it resumes, for navigation and dialogs; its UI thread gets the
// UI synchronization context Xamarin.Android gives the main thread.
using Android.Support.V7.App;

namespace GalaSoft.MvvmLight.Views
{
    public class AppCompatActivityBase : AppCompatActivity
    {
        public static AppCompatActivityBase CurrentActivity { get; private set; }

        /// <summary>The page key this activity was started under (null for one started directly).</summary>
        public string ActivityKey { get; internal set; }

        internal static string NextPageKey { get; set; }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            if (!(System.Threading.SynchronizationContext.Current is UiSynchronizationContext) && Android.Runtime.ActivityThread.IsUiThread)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            }

            base.OnCreate(savedInstanceState);
        }

        protected override void OnResume()
        {
            base.OnResume();
            CurrentActivity = this;
            if (string.IsNullOrEmpty(ActivityKey))
            {
                ActivityKey = NextPageKey;
                NextPageKey = null;
            }
        }
    }
}
