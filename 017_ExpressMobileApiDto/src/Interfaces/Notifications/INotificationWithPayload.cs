/*
 * Describes one notification with its id, title, body, NotificationType, NotificationStatus and an
 * unread count. The payload appears twice: as the PayloadValue string and as an IPayload object,
 * which interfaces such as IFeedbackPayload or ITimesheetPayload extend.
 */
using System;
using Express.MobileApi.Dto.Parameters.Notification.Enums;

namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    public interface INotificationWithPayload
    {
        int MessageId { get; }
        string Title { get; }
        string Body { get; }
        DateTime? CreatedAt { get; }
        NotificationType Type { get; }
        NotificationStatus Status { get; }
        int UnreadMessages { get; }
        string PayloadValue { get; }
        IPayload Payload { get; }
    }
}
