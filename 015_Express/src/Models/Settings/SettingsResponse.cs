/*
 * List of settings. The list converter handles each ISetting element as the concrete Setting
 * class.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Settings
{
    public class SettingsResponse : ISettingsResponse
    {
        [JsonConverter(typeof(InterfaceListTypeConverter<ISetting, Setting>))]
        public IEnumerable<ISetting> Settings { get; set; }
    }
}
