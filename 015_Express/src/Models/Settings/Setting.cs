/*
 * One server setting, a SettingType key paired with a string value.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.Models.Settings
{
    public class Setting : ISetting
    {
        public SettingType Key { get; set; }
        public string Value { get; set; }
    }
}
