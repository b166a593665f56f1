// Stand-in for android.support.v4.app.NotificationManagerCompat: posts through the context's NotificationManager.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        readonly NotificationManager manager;
        NotificationManagerCompat(NotificationManager manager) { this.manager = manager; }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat((NotificationManager)context.GetSystemService(Context.NotificationService));
        public void Notify(int id, Notification notification) => manager.Notify(id, notification);
    }
}
