// Stand-in for android.app.NotificationManager: keeps the posted notifications by id and the channels (nothing is shown).
using System.Collections.Generic;

namespace Android.App
{
    public class NotificationManager : Java.Lang.Object
    {
        public readonly Dictionary<int, Notification> Posted = new Dictionary<int, Notification>();
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public void Notify(int id, Notification notification) { lock (Posted) Posted[id] = notification; }
        public void Cancel(int id) { lock (Posted) Posted.Remove(id); }
        /// <summary>
        /// Creating an existing id again replaces the channel outright, while Android keeps most of
        /// the existing channel's settings.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel) { channels[channel.Id] = channel; }
        public NotificationChannel GetNotificationChannel(string channelId) => channels.TryGetValue(channelId, out var c) ? c : null;
    }
}
