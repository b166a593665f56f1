// Stand-in for android.app.Notification (nothing is shown).
namespace Android.App
{
    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public int SmallIcon { get; set; }

        /// <summary>Stand-in for Notification.Builder: collects what the notification shows.</summary>
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();
            public Builder(Android.Content.Context context) { }
            public Builder(Android.Content.Context context, string channelId) { }
            public Builder SetContentTitle(string title) { n.Title = title; return this; }
            public Builder SetContentText(string text) { n.Text = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
            /// <summary>
            /// Auto-cancel is ignored here, while Android sets the auto-cancel flag on the built
            /// notification.
            /// </summary>
            public Builder SetAutoCancel(bool autoCancel) { return this; }
            public Builder SetSmallIcon(int icon) { n.SmallIcon = icon; return this; }
            /// <summary>
            /// Color is ignored, unlike Android.
            /// </summary>
            public Builder SetColor(int argb) { return this; }
            public Notification Build() => n;
        }
    }
}
