// Stand-in for android.support.v4.app.NotificationCompat (its Builder collects what the notification shows).
using Android.App;
using Android.Content;
using Android.Graphics;

namespace Android.Support.V4.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Context context, string channelId) { ChannelId = channelId; }
            public string ChannelId { get; }
            public Bitmap LargeIcon { get; private set; }
            /// <summary>
            /// SetDefaults, SetAutoCancel and SetColor ignore their argument in this stub, unlike
            /// the support library, which stores them on the notification.
            /// </summary>
            public Builder SetDefaults(int defaults) { return this; }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            public Builder SetLargeIcon(Bitmap icon) { LargeIcon = icon; return this; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            public Builder SetColor(int argb) { return this; }
            public Notification Build() => n;
        }
    }
}
