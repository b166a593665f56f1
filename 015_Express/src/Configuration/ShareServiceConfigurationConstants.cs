/*
 * Fallback URLs for an app share link and a job-link base that ends in a slash.
 */
namespace Express.Configuration
{
    public static class ShareServiceConfigurationConstants
    {
        public const string ShareAppLinkFallbackValue = "http://www.staffing.example";
        public const string JobLinkBaseUrlFallback = "https://jobs.staffing.example/job/";
    }
}
