// Stand-in for com.google.android.gms.gcm.GcmPubSub: no push service here, so subscribing fails as without Play services.
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
    public class GcmPubSub : Java.Lang.Object
    {
        public static GcmPubSub GetInstance(Context context) => new GcmPubSub();
        public void Subscribe(string registrationToken, string topic, Bundle extras)
        {
            throw new Java.IO.IOException("SERVICE_NOT_AVAILABLE");
        }
    }
}
