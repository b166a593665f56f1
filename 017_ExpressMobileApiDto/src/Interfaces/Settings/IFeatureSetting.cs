/*
 * Switches one FeatureSettingType feature on or off through IsActive.
 */
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface IFeatureSetting
    {
        FeatureSettingType FeatureType { get; set; }
        bool IsActive { get; set; }
    }
}
