/*
 * Firebase user property names, each constant equal to its own field name.
 */
namespace Express.Services
{
    public static class FirebaseCustomUserProperties
    {
        public const string MobileDeviceBranding = "MobileDeviceBranding";
        public const string ScreenResolution = "ScreenResolution";
        public const string ServiceProvider = "ServiceProvider";
    }
}
