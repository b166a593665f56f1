// Stand-in for Firebase.Iid.FirebaseInstanceIdService (told when the push token changes).
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase.Iid
{
    public abstract class FirebaseInstanceIdService : Service
    {
        public virtual void OnTokenRefresh() { }
        public override IBinder OnBind(Intent intent) => null;
    }
}
