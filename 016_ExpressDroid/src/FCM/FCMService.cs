/*
 * Receives Firebase push messages, reads the payload under the "data" key, builds a local
 * notification from it and hands that to the notification service. The logger, factory and
 * dispatcher are resolved from the MvvmCross container in OnCreate, and each failure is only
 * written to the Android log. If any of them is still missing when a message arrives,
 * OnMessageReceived forces MvvmCross setup to finish and resolves them again. This covers the
 * service running before the app's setup has completed.
 */
using Android.App;
using Android.Util;
using Firebase.Messaging;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Notifications;
using MvvmCross;
using MvvmCross.Platforms.Android.Core;
using Serilog;

namespace Express.Droid.FCM
{
    [Service]
    [IntentFilter(new[] {"com.google.firebase.MESSAGING_EVENT"})]
    public class FCMService : FirebaseMessagingService
    {
        const string Tag = "FCMInstanceIdService";

        private INotificationService _notificationDispatcher;
        private INotificationFactory  _notificationFactory;
        private ILogger _logger;

        public override void OnCreate()
        {
            base.OnCreate();
            ResolveServices();
        }

        // Each service is resolved in its own try block, so one failure leaves the others resolved
        // and only that field null.
        private void ResolveServices()
        {
            try
            {
                _logger = Mvx.IoCProvider.Resolve<ILogger>();
            }
            catch
            {
                Android.Util.Log.Error(Tag, "Can't resolve ILogger");
            }

            try
            {
                _notificationFactory = Mvx.IoCProvider.Resolve<INotificationFactory>();
            }
            catch
            {
                Android.Util.Log.Error(Tag, "Can't resolve INotificationFactory");
            }

            try
            {
                _notificationDispatcher = Mvx.IoCProvider.Resolve<INotificationService>();
            }
            catch
            {
                Android.Util.Log.Error(Tag, "Can't resolve INotificationService");
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            Android.Util.Log.Info("FCM", $"Push notification received. Data: {message.Data}.");

            // A missing "data" key leaves data null; the message is still logged before the method
            // returns.
            message.Data.TryGetValue("data", out var data);

            if (_logger == null || _notificationFactory == null || _notificationDispatcher == null)
            {
                MvxAndroidSetupSingleton.EnsureSingletonAvailable(this).EnsureInitialized();
                ResolveServices();
            }

            _logger.Information($"Push notification received. Data: {message.Data}.");
            _logger.Information($"Push notification's data: {data}.");

            if (data == null)
            {
                return;
            }

            INotificationWithPayload localNotification = _notificationFactory.CreateNotification(data);

            // When the factory returns null, nothing is dispatched.
            if (localNotification != null)
            {
                _notificationDispatcher.DispatchLocalNotificationWithPayload(localNotification, data);
            }
        }

    }
}
