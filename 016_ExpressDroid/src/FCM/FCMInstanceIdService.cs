/*
 * Firebase service that runs when the instance ID token is refreshed. It stores the new token in a
 * shared state holder resolved from the MvvmCross container, or an empty string when the user has
 * notifications turned off.
 */
using Android.App;
using AndroidX.Core.App;
using Firebase.Iid;
using Android.Util;
using MvvmCross;
using Express.Services.Data;

namespace Express.Droid.FCM
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class FCMInstanceIdService : FirebaseInstanceIdService
    {
        const string Tag = "FCMInstanceIdService";

        public override void OnTokenRefresh()
        {
            var token = FirebaseInstanceId.Instance.Token;

            Log.Debug(Tag, "Refreshed token: " + token);

            SendRegistrationToServer(token);
        }

        private void SendRegistrationToServer(string token)
        {
            // The setting is checked on each refresh, so the stored value matches the notification
            // setting at that moment.
            var isNotificationEnabled = NotificationManagerCompat.From(this).AreNotificationsEnabled();

            var stateHolder = Mvx.IoCProvider.Resolve<IPushNotificationTokenStateHolder>();
            stateHolder.NotificationToken = isNotificationEnabled ? token : string.Empty;
        }
    }
}
