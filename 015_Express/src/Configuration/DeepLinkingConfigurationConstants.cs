/*
 * Deep-link host names, one a web domain and one a bare word, plus a location path prefix.
 */
namespace Express.Configuration
{
    public static class DeepLinkingConfigurationConstants
    {
        public const string JobLinkURLHost = "jobs.staffing.example";
        public const string MyJobURLHost = "myjob";
        public const string MyJobLocationURLPath = "/location/job/";
    }
}
