// Stand-in for com.google.android.gms.gcm.GoogleCloudMessaging (constants).
namespace Android.Gms.Gcm
{
    public static class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }
}
