/*
 * Turns raw notification text into notification objects, and then into typed payloads, through the
 * injected serializer. CreateNotification deserializes the envelope. CreateNotificationPayload
 * picks a payload class from the notification type and deserializes PayloadValue into it. Failures
 * are logged as warnings and returned as null or default instead of being thrown.
 */
using Express.Core.Models.Notifications;
using Express.Models.Notifications;
using Express.MobileApi.Dto.Interfaces.Notifications;
using Express.Services.Support;
using Serilog;
using System;

namespace Express.Services.Notifications
{
    public class NotificationFactory : INotificationFactory
    {
        private readonly ISerializer _serializer;
        private readonly ILogger _logger;

        public NotificationFactory(ISerializer serializer, ILogger logger)
        {
            _logger = logger;
            _serializer = serializer;
        }

        public INotificationWithPayload CreateNotification(string data)
        {
            try
            {
                // Any deserialization exception yields null, so callers must handle a null
                // notification.
                var notification = _serializer.Deserialize<NotificationWithPayload>(data);
                _logger.Information($"Create notification. Notification deserialized: {data}.");
                return notification;
            }
            catch (Exception ex)
            {
                _logger.Warning(ex.ToString());
                return null;
            }
        }

        public IPayload CreateNotificationPayload(INotificationWithPayload notification)
        {
            try
            {
                IPayload payload = null;

                // Several types share one payload class: three job-offer and assignment types use
                // AssignedJobPayload, and three timesheet and work-day types use TimesheetPayload.
                // Types not listed leave payload null, yet the success message is still logged.
                switch (notification.Type)
                {
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.InterviewScheduled:
                        payload = CreateNotificationPayload<InterviewScheduledPayload>(notification);
                        break;
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.EndOfFirstDay:
                        payload = CreateNotificationPayload<EndOfFirstDayPayload>(notification);
                        break;
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.JobOfferOneDayLeft:
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.JobOfferNewCount:
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.UserAssigned:
                        payload = CreateNotificationPayload<AssignedJobPayload>(notification);
                        break;
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.TimesheetDecision:
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.WorkDayReject:
                    case MobileApi.Dto.Parameters.Notification.Enums.NotificationType.WorkDayDelete:
                        payload = CreateNotificationPayload<TimesheetPayload>(notification);
                        break;
                }

                _logger.Information($"Create notification payload. Notification's payload deserialized: {notification.PayloadValue}.");
                return payload;
            }
            catch (Exception ex)
            {
                // This also covers a null notification, since reading its Type throws before any
                // deserialization starts.
                _logger.Warning(ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Exceptions are logged and swallowed here, returning default(T), so the catch in the
        /// non-generic caller is not reached for payload errors.
        /// </summary>
        public T CreateNotificationPayload<T>(INotificationWithPayload notification) where T : IPayload, new()
        {
            try
            {
                return _serializer.Deserialize<T>(notification.PayloadValue);
            }
            catch (Exception ex)
            {
                _logger.Warning(ex.ToString());
                return default(T);
            }
        }
    }
}
