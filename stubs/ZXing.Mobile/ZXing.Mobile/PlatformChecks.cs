// Stand-in for ZXing.Mobile.PlatformChecks: asks the Android stand-in's permission state.
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace ZXing.Mobile
{
    public static class PlatformChecks
    {
        /// <summary>
        /// This always returns true, unlike the library, which checks the permissions declared in
        /// the app manifest.
        /// </summary>
        public static bool IsPermissionInManifest(Context context, string permission) => true;

        public static bool IsPermissionGranted(Context context, string permission)
            => context.CheckSelfPermission(permission) == Permission.Granted;

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
            => activity.RequestPermissions(permissions, requestCode);
    }
}
