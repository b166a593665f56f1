/*
 * Returns the feature toggles as a sequence of IFeatureSetting items.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface IFeatureSettingResponse
    {
        IEnumerable<IFeatureSetting> FeatureSettings { get; set; }
    }
}
