// Stand-in for Firebase.Messaging.RemoteMessage (a pushed message: data and optional notification part).
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;
        public RemoteMessage(IDictionary<string, string> data, string notificationBody = null)
        {
            Data = data ?? new Dictionary<string, string>();
            if (notificationBody != null) notification = new Notification(notificationBody);
        }

        public IDictionary<string, string> Data { get; }
        public Notification GetNotification() => notification;

        /// <summary>
        /// Holds only Body; the real notification part also has a title, an icon and more.
        /// </summary>
        public class Notification : Java.Lang.Object
        {
            public Notification(string body) { Body = body; }
            public string Body { get; }
        }
    }
}
