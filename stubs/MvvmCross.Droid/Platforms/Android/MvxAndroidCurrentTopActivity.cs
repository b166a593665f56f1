// Stand-in for MvvmCross's lifecycle-monitor top activity (MvvmCross 6.x): the host's current (not destroyed) activity.
using Android.Runtime;

namespace MvvmCross.Platforms.Android
{
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public global::Android.App.Activity Activity => ActivityThread.Current;
    }
}
