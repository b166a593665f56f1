using Android.App;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// The activity the app's services work on: the one shown last.
    /// </summary>
    internal static class MainActivity
    {
        public static Activity Instance
        {
            get { return AppCompatActivityBase.CurrentActivity; }
        }

        public static Activity CurrentMainActivity
        {
            get { return Instance; }
        }

        public static Activity GetCurrentActivity()
        {
            return Instance;
        }
    }
}
