// Stand-in for Xamarin.Essentials.Platform (Android): Init keeps the application/activity it is given; permission
// results need no forwarding here (Permissions answers at once). The Android types are taken as object.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static object AppContext { get; private set; }

        public static object CurrentActivity { get; private set; }

        public static void Init(object application)
        {
            AppContext = application;
        }

        public static void Init(object activity, object bundle)
        {
            CurrentActivity = activity;
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults)
        {
        }
    }
}
