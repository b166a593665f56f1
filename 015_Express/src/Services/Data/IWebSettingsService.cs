/*
 * Fetches general, feature and maintenance settings through Response-wrapped calls.
 * GetCachedSettings returns the settings object bare, without a Response.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data.Impl.Rest;

namespace Express.Services.Data
{
    public interface IWebSettingsService
    {
        Task<Response<ISettingsResponse>> GetSettingsAsync();

        Task<ISettingsResponse> GetCachedSettings();

        Task<Response<IFeatureSettingResponse>> GetFeatureSettingsAsync();
        
        Task<Response<IMaintenanceSettingsResponse>> GetMaintenanceSettingsAsync();
    }
}
