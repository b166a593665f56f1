/*
 * A key-value setting: a SettingType key with a string value.
 */
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.MobileApi.Dto.Interfaces.Settings
{
  public interface ISetting
  {
    SettingType Key { get; }
    string Value { get; }
  }
}
