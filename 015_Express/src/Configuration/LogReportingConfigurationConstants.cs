/*
 * Log limits: at most 50 entries, and an age cutoff of 24 × 60 × 60 = 86,400 seconds.
 */
namespace Express.Configuration
{
    public static class LogReportingConfigurationConstants
    {
        public const int MaximumNumberOfLogEntries = 50;
        //1 Day
        public const int DiscardedLogAgeInSeconds = 24 /*Hours/Day*/ * 60 /*Minutes/Hour*/ * 60 /*Seconds/Minute*/;
    }
}
