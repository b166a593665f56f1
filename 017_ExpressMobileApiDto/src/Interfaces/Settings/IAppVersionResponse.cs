/*
 * Reports the app's AppVersion status and the store URL for updating.
 */
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface IAppVersionResponse
    {
        AppVersion AppVersion { get; set; }
        string AppStoreUrl { get; set; }
    }
}
