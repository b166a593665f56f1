/*
 * A messenger message that hands an INotificationWithPayload to subscribers; it stores the
 * notification as given, and the public setter can replace it.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;
using MvvmCross.Plugin.Messenger;

namespace Express.Messages
{
    public class NotificationMessage : MvxMessage
    {
        public INotificationWithPayload Notification { get; set; }
        public NotificationMessage(object sender, INotificationWithPayload notification) : base(sender)
        {
            Notification = notification;
        }
    }
}
