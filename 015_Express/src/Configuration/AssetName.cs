/*
 * Gives each image asset a name as a string constant, so views refer to an image through one
 * shared name instead of repeating the literal. The values are lowercase words joined by
 * underscores, for example notification_clock, and must match the asset names exactly.
 */
namespace Express.Configuration
{
    /// <summary>
    /// Names of the image assets the views show.
    /// </summary>
    public static class AssetName
    {
        public const string CongratulationIcon = "congratulation_icon";
        public const string HappyBirthdayIcon = "happy_birthday_icon";
        public const string MessageJob = "message_job";
        public const string NotificationClock = "notification_clock";
        public const string NotificationExpress = "notification_express";
        public const string NotificationPayStatement = "notification_pay_statement";
        public const string SearchModeJobsIcon = "search_mode_jobs_icon";
        public const string SearchModeOfficesIcon = "search_mode_offices_icon";
        public const string VideoIcon = "video_icon";
    }
}
