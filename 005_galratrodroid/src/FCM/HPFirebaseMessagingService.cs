/*
 * Takes incoming Firebase Cloud Messaging messages and turns their data payload into either a
 * page-refresh signal or a local notification. OnMessageReceived passes the data map to
 * SendNotification, which copies known keys into a NotificationInfo. Type "11" goes to the shared
 * AppCore. Every other type goes to PushLocalNotification, which puts the info as JSON into an
 * intent for HandleNotificationActivity, creates the channel on Android 8.0 and later when it is
 * missing, and posts under one fixed ID.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Firebase.Messaging;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using galratro.application;
using galratro.domain;
using Newtonsoft.Json;


namespace galratro.droid.FCM
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class HPFirebaseMessagingService : FirebaseMessagingService
    {
        NotificationManager notifManager;
        const string CHANNEL_ID = "notification_channel";
        // With a fixed ID, each new notification replaces the one still shown, so only the latest
        // message stays in the tray.
        const int NOTIFICATION_ID = 100;

        AppCore core = ApplicationCore.instance;

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // Data-only messages have no notification block, so the null-conditional leaves body
            // null instead of throwing.
            var body = message.GetNotification()?.Body;
            
            // 推播交互打開處理(Custom) to HandleNotificationActivity
            SendNotification(body, message.Data);
        }

        void SendNotification(string body, IDictionary<string, string> data)
        {
            #region 避免錯誤拿不到參數
            // The shown text comes from the data entry "alert", not from the notification body;
            // without "alert" the notification text is empty.
            var message = "";

            if (data.ContainsKey("alert"))
            {
                message = data["alert"];
            }
            #endregion

            // Only "type" and the keys id, hid, date_time, value_type and diaryId are copied when
            // present; every other data entry is dropped.
            NotificationInfo notification = new NotificationInfo();

            if (data.ContainsKey("type"))
            {
                notification.Type = data["type"];
            }

            if (data.ContainsKey("id"))
            {
                notification.Parameter.Add("id", data["id"]);
            }

            if (data.ContainsKey("hid"))
            {
                notification.Parameter.Add("hid", data["hid"]);
            }

            if (data.ContainsKey("date_time"))
            {
                notification.Parameter.Add("date_time", data["date_time"]);
            }

            if (data.ContainsKey("value_type"))
            {
                notification.Parameter.Add("value_type", data["value_type"]);
            }

            if (data.ContainsKey("diaryId"))
            {
                notification.Parameter.Add("diaryId", data["diaryId"]);
            }

            // Type "11" posts nothing visible; it only asks the core to refresh the current page.
            if (notification.Type == "11") // 覆核資料
            {
                //沒有推播的話，通知App判斷是否需要當下刷新Page(拿背景指令Code)
                core.NoticeToRefreshCurrentView();
            }
            else
            {
                // 推播交互打開處理(Custom) to HandleNotificationActivity
                PushLocalNotification(message, notification);
            }
        }

        void PushLocalNotification(string message, NotificationInfo info)
        {
            var intent = new Intent(this, typeof(HandleNotificationActivity));
            // The receiving activity gets the info as a JSON string under the extra
            // "NotificationInfo" and has to deserialize it.
            intent.PutExtra("NotificationInfo", JsonConvert.SerializeObject(info));
            intent.AddFlags(ActivityFlags.ClearTop); //其中flag的值為FLAG_ACTIVITY_CLEAR_TOP
            // Request code 0 with UpdateCurrent makes every notification share one PendingIntent,
            // whose extras are overwritten by the newest message.
            PendingIntent pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

            // Notification channels exist only from API 26; below that, the builder ignores the
            // channel ID.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                if (notifManager == null) notifManager = (NotificationManager)GetSystemService(NotificationService);

                if (notifManager != null)
                {
                    NotificationChannel chan = notifManager.GetNotificationChannel(CHANNEL_ID);

                    // The channel is created only when missing, and Android keeps an existing
                    // channel's importance and vibration, so edits here do not reach devices that
                    // already have it.
                    if (chan == null)
                    {
                        chan = new NotificationChannel(CHANNEL_ID, "健康", NotificationImportance.High);
                        chan.LightColor = (int)Android.Graphics.Color.Green;
                        chan.EnableVibration(true);
                        // Android reads this as alternating off and on durations in milliseconds,
                        // starting with a 100 ms wait.
                        chan.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                        notifManager.CreateNotificationChannel(chan);
                    }
                }
            }

            // SetDefaults(-1) requests all default sound, vibration and lights, and SetAutoCancel
            // dismisses the notification when it is tapped.
            var notificationBuilder = new NotificationCompat.Builder(this, CHANNEL_ID)
               .SetDefaults(-1)
               .SetContentTitle("健康+")
               .SetContentText(message)
               .SetAutoCancel(true)
               .SetContentIntent(pendingIntent);

            // The cast requires the mipmap icon to resolve to a BitmapDrawable; any other drawable
            // type throws InvalidCastException.
            notificationBuilder.SetLargeIcon(((BitmapDrawable)this.ApplicationContext.GetDrawable(Resource.Mipmap.icon)).Bitmap);

            notificationBuilder.SetSmallIcon(IconOfNotification(notificationBuilder));

            // 創建 NotificationManager
            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(this);
            // This notification ID can be used to access the notification after it has been displayed
            notificationManager.Notify(NOTIFICATION_ID, notificationBuilder.Build());
        }

        // Sets the accent color on the builder as a side effect on API 21+ and returns the
        // small-icon resource.
        int IconOfNotification(NotificationCompat.Builder notificationBuilder)
        {
            if ((int)Build.VERSION.SdkInt >= 21) notificationBuilder.SetColor(Android.Graphics.Color.ParseColor("#42C2bA"));

            return Resource.Drawable.icon_notification_version_w;
        }
    }
}
