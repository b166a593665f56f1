// Stand-in for HockeyApp.Android.CrashManagerListener: the app's choices for crash handling.
namespace HockeyApp.Android
{
    public class CrashManagerListener : Java.Lang.Object
    {
        public virtual bool ShouldAutoUploadCrashes()
        {
            return false;
        }
    }
}
