/*
 * Picks the icon asset name for a notification type, grouping related types under shared icons.
 */
using Express.Configuration;
using Express.Models;
using Express.MobileApi.Dto.Parameters.Notification.Enums;

namespace Express.Helpers
{
    public static class NotificationTypeHelper
    {
        public static string Icon(this NotificationType notificationType)
        {
            switch (notificationType)
            {
                case NotificationType.Pay:
                    return AssetName.NotificationPayStatement;
                // Every timecard-related type, from reminders to blocked and critical due notices,
                // shares the clock icon.
                case NotificationType.Timecardback:
                case NotificationType.TimeSheetReminder:
                case NotificationType.TimeSheetLateReminder:
                case NotificationType.Timecarddueblocked:
                case NotificationType.TimecardDueCritical:
                    return AssetName.NotificationClock;
                // Job updates, recommendations, filled notices and app update notices all use the
                // job message icon.
                case NotificationType.JobUpdate:
                case NotificationType.JobRecommendation:
                case NotificationType.JobIsFilled:
                case NotificationType.MobileappUpdate:
                    return AssetName.MessageJob;
                case NotificationType.EmployeeOfMonth:
                    return AssetName.CongratulationIcon;
                case NotificationType.Birthday:
                    return AssetName.HappyBirthdayIcon;
                case NotificationType.OnBoardingVideo:
                    return AssetName.VideoIcon;
                // Any type not listed above falls back to the general notification icon.
                default:
                    return AssetName.NotificationExpress;
            }
        }
    }
}
