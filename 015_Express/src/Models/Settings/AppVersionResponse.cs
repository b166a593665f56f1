/*
 * Server reply about the app version: an AppVersion value and the app store URL as a string.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.Models.Settings
{
    public class AppVersionResponse : IAppVersionResponse
    {
        public AppVersion AppVersion { get; set; }
        public string AppStoreUrl { get; set; }
    }
}
