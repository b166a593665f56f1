using System;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;

namespace Express.Extensions
{
    public static class SettingsResponseExtensions
    {
        /// <summary>
        /// Value of the setting with the given key, or null when the response has no such setting.
        /// </summary>
        public static string GetValue(this ISettingsResponse response, SettingType key)
            => response.Settings?.FirstOrDefault(s => s.Key == key)?.Value;

        /// <summary>
        /// Like GetValue, but a null response also gives null.
        /// </summary>
        public static string TryGetValue(this ISettingsResponse response, SettingType key)
            => response == null ? null : response.GetValue(key);
    }
}
