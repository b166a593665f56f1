// Stand-in for Firebase.Messaging.FirebaseMessagingService: a pushed message goes to OnMessageReceived (no push service
// here: only a test delivers one).
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Messaging
{
    public abstract class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }
        public override IBinder OnBind(Intent intent) => null;
    }
}
