/*
 * One feature toggle: which FeatureSettingType it concerns and whether it is active.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.Models.Settings
{
    public class FeatureSetting : IFeatureSetting
    {
        public FeatureSettingType FeatureType { get; set; }
        public bool IsActive { get; set; }
    }
}
