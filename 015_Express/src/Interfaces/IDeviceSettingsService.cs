/*
 * Declares opening location, app and Wi-Fi settings; the app and Wi-Fi openings each pair with a
 * synchronous Can check.
 */
using System.Threading.Tasks;

namespace Express.Interfaces
{
    public interface IDeviceSettingsService
    {
        Task<bool> OpenLocationSettings();

        bool CanOpenAppSettings();

        Task<bool> OpenAppSettings();

        bool CanOpenWiFiSettings();

        Task<bool> OpenWiFiSettings();
    }
}
