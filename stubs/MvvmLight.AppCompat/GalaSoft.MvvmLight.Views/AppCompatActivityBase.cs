// Stand-in for JimBobBennett.MvvmLight.AppCompat.AppCompatActivityBase: an AppCompat activity that
// records itself as the current activity when it resumes, for navigation and dialogs.
using Android.Support.V7.App;

namespace GalaSoft.MvvmLight.Views
{
    public class AppCompatActivityBase : AppCompatActivity
    {
        public static AppCompatActivityBase CurrentActivity { get; private set; }

        /// <summary>The page key this activity was started under (null for one started directly).</summary>
        public string ActivityKey { get; internal set; }

        internal static string NextPageKey { get; set; }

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
