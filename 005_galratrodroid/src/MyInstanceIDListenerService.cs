using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using Android.Util;

namespace galratro.droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
	class MyInstanceIDListenerService : InstanceIDListenerService
	{
	    // Called when the Instance ID token changes. Re-running registration fetches the new token
	    // and records it again.
	    public override void OnTokenRefresh()
	    {
	        // Fetch updated Instance ID token and notify our app's server of any changes (if applicable).
	        var intent = new Intent(this, typeof(RegistrationIntentService));
	        StartService(intent);
	    }
	}
}
