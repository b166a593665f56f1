// Stand-in for the Xamarin CustomTabsActivityManager (androidx.browser): the custom-tabs session of an activity.
namespace AndroidX.Browser.CustomTabs
{
    public class CustomTabsActivityManager : Java.Lang.Object
    {
        public CustomTabsActivityManager(Android.App.Activity activity) { Activity = activity; }
        public Android.App.Activity Activity { get; }
        public CustomTabsSession Session { get; } = new CustomTabsSession();
    }

    public class CustomTabsSession : Java.Lang.Object
    {
    }
}
