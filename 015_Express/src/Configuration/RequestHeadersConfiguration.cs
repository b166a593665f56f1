/*
 * Request header names and a four-placeholder value format; the user-agent key's header name is
 * DeviceInfo.
 */
namespace Express.Configuration
{
    public static class RequestHeadersConfiguration
    {
        public const string LanguageKey = "Accept-Language";

        public const string UserAgentKey = "DeviceInfo";
        public const string UserAgentFormat = "ExpressMobile/{0}-{1}/{2}-{3}";
    }
}
