// Stand-in for androidx.core.app.NotificationManagerCompat: notifications are enabled (the app may post them).
using Android.Content;

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly Context context;
        NotificationManagerCompat(Context context) { this.context = context; }
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat(context);
        /// <summary>
        /// This is always true, unlike the library, which reports whether the user turned
        /// notifications off.
        /// </summary>
        public bool AreNotificationsEnabled() => true;
        public void Notify(int id, Android.App.Notification notification) =>
            (context.GetSystemService(Context.NotificationService) as Android.App.NotificationManager)?.Notify(id, notification);
    }
}
