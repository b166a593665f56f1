using System;
using Android.App;
using Android.Content;
using Android.Views;
using AndroidX.Core.App;
using Express.Configuration;
using Express.Droid.Converters;
using Express.Droid.Presenters;
using Express.Droid.Views;
using Express.Helpers;
using Express.Interfaces;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Notifications;
using INotificationService = Express.Interfaces.INotificationService;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin.Messenger;

namespace Express.Droid.Services
{
    public class DroidNotificationDispatcherService : INotificationService
    {
        private MvxTabsViewPresenter _presenter;
        private IMvxMessenger _messenger;
        private NotificationDrawableValueConverter _notificationDrawableConverter;

        public DroidNotificationDispatcherService(IMvxAndroidViewPresenter presenter, IMvxMessenger messenger)
        {
            // Null when the registered presenter is another type; HandleNotificationAction would
            // then throw.
            _presenter = presenter as MvxTabsViewPresenter;
            _messenger = messenger;
            _notificationDrawableConverter = new NotificationDrawableValueConverter();
        }

        public void IncreaseTabBarNotificationMessageBadge(int numberOfMessages)
        {
            _messenger.Publish(new TabBarBadgeMessage(this, TabBarSectionMessage.TabBarSections.Messages, numberOfMessages));
        }

        public void HandleNotificationAction(INotificationWithPayload notification)
        {
            _presenter.CloseModalFlow();
            _messenger.Publish(new TabBarSectionMessage(this, TabBarSectionMessage.TabBarSections.Messages, true));
        }

        public void DispatchLocalNotificationWithPayload(INotificationWithPayload notificationContent, string data)
        {
            var context = Application.Context;

            //Info-Action when tapping the notification
            var destinationIntent = new Intent(context, typeof(TabBarView));
            destinationIntent.PutExtra("data", data);
            destinationIntent.AddFlags(ActivityFlags.ClearTop);
            // Request code 0 with OneShot means each new notification's intent targets the same
            // PendingIntent slot, and it can be used once.
            PendingIntent pendingIntent = PendingIntent.GetActivity(context, 0, destinationIntent, PendingIntentFlags.OneShot);

            //Creating Notification parameters for Android
            var notification = new NotificationCompat.Builder(context, AzureNotificationsConstants.ChannelId)
                .SetSmallIcon(GetIconForNotification(notificationContent))
                .SetContentTitle(notificationContent.Title)
                .SetContentText(notificationContent.Body?.RemoveHtmlTags())
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .SetDefaults((int)NotificationDefaults.Vibrate) //Info-Vibration activated
                .Build();

            //Sending the Notification
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            // Id 0 is fixed, so each notification replaces the previous one instead of stacking.
            notificationManager.Notify(0, notification);

            // The badge gets the unread count carried in the payload, not an increment of the
            // current badge.
            IncreaseTabBarNotificationMessageBadge(notificationContent.UnreadMessages);
        }

        private int GetIconForNotification(INotificationWithPayload notificationContent)
        {
            return _notificationDrawableConverter.ConvertNotification(notificationContent.Type);
        }
    }
}
