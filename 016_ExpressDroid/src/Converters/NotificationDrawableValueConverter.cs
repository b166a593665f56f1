/*
 * Maps a notification type to the drawable resource id of its icon, for an image binding that
 * takes an int resource id.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Express.MobileApi.Dto.Parameters.Notification.Enums;

namespace Express.Droid.Converters
{
    public class NotificationDrawableValueConverter : MvxValueConverter<NotificationType, int>
    {
        protected override int Convert(NotificationType msgType, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertNotification(msgType);
        }

        /// <summary>
        /// Public so the same mapping can be used outside a binding. Message, job, billing and
        /// withdrawal types get their own icons, and any type not listed falls to the generic
        /// notifications icon.
        /// </summary>
        public int ConvertNotification(NotificationType msgType)
        {
            switch (msgType)
            {
                case NotificationType.MessageReceived:
                    return Resource.Drawable.ic_message;
                // Five job-related types share the one job icon.
                case NotificationType.JobRecommendation:
                case NotificationType.JobUpdate:
                case NotificationType.UserAssigned:
                case NotificationType.TimesheetDecision:
                case NotificationType.JobIsFilled:
                    return Resource.Drawable.ic_job;
                case NotificationType.SubscriptionChargeFailure:
                    return Resource.Drawable.ic_billing;
                case NotificationType.ApplicationWithdrawn:
                    return Resource.Drawable.ic_job_apply;
                default:
                    return Resource.Drawable.ic_notifications;
            }
        }
    }
}
