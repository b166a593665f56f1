/*
 * Notification record with message id, status, type, title, body and unread count. The payload
 * arrives as the raw string PayloadValue. CreatedAt is nullable, so a missing creation time stays
 * null.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification.Enums;

namespace Express.Core.Models.Notifications
{
    public class NotificationWithPayload : INotificationWithPayload
    {
        public int MessageId { get; set; }
        public DateTime? CreatedAt { get; set; }
        public NotificationStatus Status { get; set; }
        public string PayloadValue { get; set; }
        public IPayload Payload { get; }
        public string Title { get; set; }
        public string Body { get; set; }
        public int UnreadMessages { get; set; }
        public NotificationType Type { get; set; }
    }
}
