/*
 * Runs on the IntentService worker thread. It fetches a GCM registration token, then passes the
 * token, the Android ID and the app version name to ApplicationCore.updateDeviceInfo. Finally it
 * subscribes the token to the global topic.
 */
using System;

using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Gms.Iid;
using Android.Util;

namespace galratro.droid
{
    [Service(Exported = false)]
    class RegistrationIntentService : IntentService
    {
        static object locker = new object();

        private const string SENDER_ID = "YOUR_GCM_SENDER_ID";

        public RegistrationIntentService() : base("RegistrationIntentService") {
            
        }

        protected override void OnHandleIntent (Intent intent)
		{
			try {
				Log.Info ("RegistrationIntentService", "Calling InstanceID.GetToken");

				// The static lock serializes token fetch and reporting across overlapping runs.
				lock (locker) {
					var instanceID = InstanceID.GetInstance (this);
					var token = instanceID.GetToken (SENDER_ID, GoogleCloudMessaging.InstanceIdScope, null);

                    var version = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionName;
                    var deviceId = Android.Provider.Settings.Secure.GetString(this.Application.BaseContext.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
					ApplicationCore.instance.updateDeviceInfo(this.Application.BaseContext, deviceId, token, version);

					Log.Info ("RegistrationIntentService", "GCM Registration Token received");

					SendRegistrationToAppServer (token);
					Subscribe (token);
				}

			} catch (System.Exception) {
				// Any exception, including one from GetToken, is logged and the intent is dropped
				// with no retry. Later steps, such as updateDeviceInfo and Subscribe, are then
				// skipped.
				Log.Debug ("RegistrationIntentService", "Failed to get a registration token");
				return;
			}
		}

		void SendRegistrationToAppServer (string token)
		{
		}

		void Subscribe (string token)
		{
			GcmPubSub pubSub = GcmPubSub.GetInstance(this);
			pubSub.Subscribe(token, "/topics/global", null);
		}
	}
}
