namespace Express.Configuration
{
    /// <summary>
    /// Limits of Google Analytics: a custom dimension value holds at most 150 characters.
    /// </summary>
    public class GoogleAnalyticsConstants : IAnalyticsConstants
    {
        public int MaximumCustomDimensionLength => 150;
    }
}
