/*
 * Sends each refreshed Firebase instance ID token, together with the app's version name, to the
 * shared ApplicationCore so the device info is updated.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Firebase.Iid;
using Android.Util;
using galratro.application;
using galratro.domain;

namespace galratro.droid.FCM
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";

        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            
            SendRegistrationToServer(refreshedToken);
        }

        void SendRegistrationToServer(string token)
        {
            string currentAppVersion = PackageManager.GetPackageInfo(PackageName, 0).VersionName;

            // The second argument is an empty string; only the token and the version come from
            // here.
            ApplicationCore.instance.updateDeviceInfo(Application.BaseContext, string.Empty, token, currentAppVersion);
        }
    }
}
