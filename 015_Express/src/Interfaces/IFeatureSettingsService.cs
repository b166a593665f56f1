/*
 * Declares refreshing feature settings and asking whether one FeatureSettingType is active, both
 * through a caller-supplied IDataContext.
 */
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.Interfaces
{
    public interface IFeatureSettingsService
    {
        Task RefreshFeatureSettings(IDataContext dataContext);

        Task<bool> IsFeatureActive(IDataContext dataContext, FeatureSettingType feature);
    }
}
