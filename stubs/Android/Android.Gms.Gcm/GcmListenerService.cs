// Stand-in for com.google.android.gms.gcm.GcmListenerService: a pushed message is handed to OnMessageReceived
// (no push service here: only a test delivers one).
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
    public abstract class GcmListenerService : Service
    {
        public virtual void OnMessageReceived(string from, Bundle data) { }
        public override IBinder OnBind(Intent intent) => null;
    }
}
