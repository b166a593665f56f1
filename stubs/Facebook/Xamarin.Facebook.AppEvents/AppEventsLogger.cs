// Stand-in for Xamarin.Facebook.AppEvents.AppEventsLogger: app activation events (nothing is sent).
using Android.Content;

namespace Xamarin.Facebook.AppEvents
{
    public static class AppEventsLogger
    {
        public static bool IsActive { get; private set; }
        public static void ActivateApp(Context context) { IsActive = true; }
        public static void DeactivateApp(Context context) { IsActive = false; }
    }
}
