/*
 * Holds a settings response as one SQLite row, with its settings list serialized into the
 * SettingsBlobbed text column through SettingsValue.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Models.Settings;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System.Collections.Generic;
using System.Linq;

namespace Express.Services.Persistence.Impl.Models.Settings
{
    public class SQLiteSettingsResponse : ISettingsResponse
    {
        public SQLiteSettingsResponse()
        {
        }

        public SQLiteSettingsResponse(ISettingsResponse settings)
        {
            Settings = settings.Settings;
        }

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        [TextBlob(nameof(SettingsBlobbed))]
        public IEnumerable<Setting> SettingsValue { get; set; }
        public string SettingsBlobbed { get; set; }

        [Ignore]
        public IEnumerable<ISetting> Settings
        {
            get => SettingsValue;
            // Each element must be a Setting instance, or ToList throws InvalidCastException. A
            // null sequence is stored as null.
            set => SettingsValue = value?.Cast<Setting>().ToList();
        }
    }
}
