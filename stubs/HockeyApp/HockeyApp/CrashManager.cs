// Stand-in for HockeyApp.CrashManager: the crash service is not available here; Register keeps the app id and listener
// and no crash report is ever sent.
using Android.Content;
using HockeyApp.Android;

namespace HockeyApp
{
    public static class CrashManager
    {
        public static string AppIdentifier { get; private set; }
        public static CrashManagerListener Listener { get; private set; }

        public static void Register(Context context, string appIdentifier, CrashManagerListener listener)
        {
            AppIdentifier = appIdentifier;
            Listener = listener;
        }
    }
}
