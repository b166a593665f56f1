// Stand-in for com.google.android.gms.common.GoogleApiAvailability: Google Play services are not on this device.
using Android.Content;

namespace Android.Gms.Common
{
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.ServiceMissing;
        public bool IsUserResolvableError(int errorCode) => errorCode == ConnectionResult.ServiceMissing;
        public string GetErrorString(int errorCode) => errorCode == ConnectionResult.Success ? "SUCCESS" : errorCode == ConnectionResult.ServiceMissing ? "SERVICE_MISSING" : "UNKNOWN_ERROR_CODE(" + errorCode + ")";
    }
}
