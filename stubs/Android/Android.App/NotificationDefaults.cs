// Stand-in for the android.app.Notification defaults.
namespace Android.App
{
    [System.Flags]
    public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }
}
