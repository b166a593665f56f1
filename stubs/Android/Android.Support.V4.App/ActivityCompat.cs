// Stand-in for android.support.v4.app.ActivityCompat: runtime permission requests go to the activity.
using Android.App;

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
    }
}
