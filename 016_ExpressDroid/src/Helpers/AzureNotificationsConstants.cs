namespace Express.Configuration
{
    /// <summary>
    /// The Android notification channel the push notifications are posted in.
    /// </summary>
    public static class AzureNotificationsConstants
    {
        public const string ChannelId = "express_notifications";
        public const string ChannelName = "Express";
        public const string ChannelDescription = "Job, timesheet and message notifications";
    }
}
