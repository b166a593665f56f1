/*
 * List of feature toggles. The list converter is given FeatureSetting as the concrete class for
 * each IFeatureSetting element.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Settings
{
    public class FeatureSettingResponse : IFeatureSettingResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<IFeatureSetting, FeatureSetting>))]
        public IEnumerable<IFeatureSetting> FeatureSettings { get; set; }
    }
}
