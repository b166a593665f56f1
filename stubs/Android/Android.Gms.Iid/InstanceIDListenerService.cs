// Stand-in for com.google.android.gms.iid.InstanceIDListenerService (told when the token must be refreshed).
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Iid
{
    public abstract class InstanceIDListenerService : Service
    {
        public virtual void OnTokenRefresh() { }
        public override IBinder OnBind(Intent intent) => null;
    }
}
