/*
 * Stores one notification as a SQLite row through sqlite-net attributes and implements
 * INotificationWithPayload, so it can stand in for the API object. The copy constructor takes the
 * scalar fields and PayloadValue from any INotificationWithPayload. The table's own Id and the
 * sync flags are left for the database and the caller to set.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.MobileApi.Dto.Parameters.Notification.Enums;
using Express.Services.Persistence.Impl.Models;
using SQLite;
// ReSharper disable AutoPropertyCanBeMadeGetOnly.Global
// ReSharper disable UnusedAutoPropertyAccessor.Global
// ReSharper disable MemberCanBePrivate.Global

namespace Express.Core.Services.Persistence.Models.Notifications
{
    public class SQLiteNotificationWithPayload : INotificationWithPayload, ISynchronized
    {
        public SQLiteNotificationWithPayload()
        {
        }

        /// <summary>
        /// Payload is not copied and, being [Ignore]d, has no column, so a row read back has a null
        /// Payload unless something sets it. NeedSync and Deleted start false.
        /// </summary>
        public SQLiteNotificationWithPayload(INotificationWithPayload notificationWithPayload)
        {
            MessageId = notificationWithPayload.MessageId;
            Title = notificationWithPayload.Title;
            Body = notificationWithPayload.Body;
            CreatedAt = notificationWithPayload.CreatedAt;
            Type = notificationWithPayload.Type;
            Status = notificationWithPayload.Status;
            UnreadMessages = notificationWithPayload.UnreadMessages;
            PayloadValue = notificationWithPayload.PayloadValue;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int MessageId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public int UnreadMessages { get; set; }
        public DateTime? CreatedAt { get; set; }
        public NotificationType Type { get; set; }
        public NotificationStatus Status { get; set; }
        public string PayloadValue { get; set; }

        [Ignore]
        public IPayload Payload { get; set; }
        public bool NeedSync { get; set; }
        public bool Deleted { get; set; }
    }
}
