using Android;
using Android.App;
using Android.Content.PM;
using Android.Support.V4.App;
using Android.Support.V4.Content;

namespace AppServices.Utility
{
    /// <summary>
    /// Runtime permission to write the device's storage; when it is not granted yet it is asked
    /// for and false is returned.
    /// </summary>
    public static class permissionGranted
    {
        public static bool isWriteStoragePermissionGranted(Activity activity)
        {
            if (ContextCompat.CheckSelfPermission(activity, Manifest.Permission.WriteExternalStorage) == Permission.Granted)
                return true;
            ActivityCompat.RequestPermissions(activity, new string[] { Manifest.Permission.WriteExternalStorage }, 1);
            return false;
        }
    }
}
