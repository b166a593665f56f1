/*
 * Holds a feature-settings response as one SQLite row whose settings list is serialized into a
 * single text column.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Models.Settings;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace Express.Services.Persistence.Impl.Models.Settings
{
    public class SQLiteFeatureSettingsResponse : IFeatureSettingResponse
    {
        public SQLiteFeatureSettingsResponse()
        {
        }

        public SQLiteFeatureSettingsResponse(IFeatureSettingResponse settings)
        {
            FeatureSettings = settings.FeatureSettings;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [TextBlob(nameof(FeatureSettingsBlobbed))]
        public IEnumerable<FeatureSetting> FeatureSettingsValue { get; set; }
        public string FeatureSettingsBlobbed { get; set; }

        [Ignore]
        public IEnumerable<IFeatureSetting> FeatureSettings
        {
            get => FeatureSettingsValue;
            // Cast requires every element to be a FeatureSetting instance; otherwise ToList throws
            // InvalidCastException. ToList copies the sequence at assignment, and a null sequence
            // stays null.
            set => FeatureSettingsValue = value?.Cast<FeatureSetting>().ToList();
        }
    }
}
