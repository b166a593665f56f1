/*
 * Receives GCM downstream messages and does one of two things. It either asks the application core
 * to refresh its current view, or it posts a system notification. Tapping that notification opens
 * HandleNotificationActivity. The message's type and known keys travel to that activity as a
 * JSON-serialized NotificationInfo in an intent extra.
 */
using System;

using Android.App;
using Android.Content;
using Android.Gms.Gcm;
using Android.Graphics;
using Android.OS;
using Android.Util;

using Newtonsoft.Json;

using galratro.application;

namespace galratro.droid
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class MyGcmListenerService : GcmListenerService
    {
        AppCore core = ApplicationCore.instance;
		
		// The accent colour is set only on Lollipop and later, as a side effect on the builder.
		// The same small icon is returned on every version.
		private int IconOfNotification(Notification.Builder NotificationBuilder)
		{
		    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop) {
		        NotificationBuilder.SetColor(Color.ParseColor("#42C2bA"));
		    }
		    return Resource.Drawable.ic_notification;
		}

        public override void OnMessageReceived(string from, Bundle data)
        {

            string message = data.GetString("alert");

            var noti_info = new galratro.application.NotificationInfo() {
                Type = data.GetString("type")
            };
            // Only keys present in the payload are copied into Parameter, so the receiving
            // activity sees just those.
            if (data.ContainsKey("id"))
                noti_info.Parameter.Add("id", data.GetString("id"));
            if (data.ContainsKey("hid"))
                noti_info.Parameter.Add("hid", data.GetString("hid"));
            if (data.ContainsKey("date_time"))
                noti_info.Parameter.Add("date_time", data.GetString("date_time"));
            if (data.ContainsKey("value_type"))
                noti_info.Parameter.Add("value_type", data.GetString("value_type"));
            if (data.ContainsKey("diaryId"))
                noti_info.Parameter.Add("diaryId", data.GetString("diaryId"));

            // Type "11" posts no visible notification; it only triggers the refresh.
            if (noti_info.Type == "11") {
                core.NoticeToRefreshCurrentView();
                return;
            }

            PushLocalNotification(message, noti_info);
        }

        private void PushLocalNotification(string message, NotificationInfo info)
        {
            Intent intent = new Intent(this, typeof(HandleNotificationActivity));
            intent.PutExtra("NotificationInfo", JsonConvert.SerializeObject(info));

            intent.AddFlags(ActivityFlags.ClearTop);

            // Request code 0 with UpdateCurrent makes every notification share one PendingIntent,
            // whose extras are replaced by the newest message.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            Notification.Builder notificationBuilder = new Notification.Builder(this)
                .SetContentTitle("健康+")
                .SetContentText(message)
                .SetContentIntent(pendingIntent)
                .SetAutoCancel(true);

            notificationBuilder.SetSmallIcon(IconOfNotification(notificationBuilder));

            NotificationManager notificationManager =
                (Android.App.NotificationManager)GetSystemService(Context.NotificationService);

            // The fixed id 0 makes each new notification replace the previous one instead of
            // adding another.
            notificationManager.Notify(0, notificationBuilder.Build());
        }

	}
}
