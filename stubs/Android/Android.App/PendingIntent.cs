// Stand-in for android.app.PendingIntent (holds the intent it wraps).
using Android.Content;

namespace Android.App
{
    public sealed class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        public Intent Intent { get; }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        /// <summary>
        /// Always starts an activity, even for an intent made by GetService; Android starts the
        /// service instead.
        /// </summary>
        public void Send() => Android.Runtime.ActivityThread.Current?.StartActivity(Intent);
    }

    [System.Flags]
    public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864, Mutable = 33554432 }
}
