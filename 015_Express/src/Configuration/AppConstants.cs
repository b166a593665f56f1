namespace Express.Configuration
{
    public static class AppConstants
    {
        /// <summary>
        /// Upper bound of the update rounds skipped after failed cache updates.
        /// </summary>
        public const int MaxUpdateSkipCount = 16;

        /// <summary>
        /// Pause between two cache update rounds, in milliseconds.
        /// </summary>
        public const int TimeIntervalBetweenUpdates = 60 * 1000;
    }
}
