// Stand-in for com.google.android.gms.iid.InstanceID: no Play services here, so no token can be had.
using Android.Content;
using Android.OS;

namespace Android.Gms.Iid
{
    public class InstanceID : Java.Lang.Object
    {
        public static InstanceID GetInstance(Context context) => new InstanceID();
        public string GetToken(string authorizedEntity, string scope, Bundle extras)
        {
            throw new Java.IO.IOException("SERVICE_NOT_AVAILABLE");
        }
    }
}
