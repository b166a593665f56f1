/*
 * Maintenance configuration: a top-level on flag, title and message, plus separate Maintenance and
 * PreMaintenance statuses read as MaintenanceStatus objects. Either status fits the
 * MaintenanceObject factories, which take an IMaintenanceStatus.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.Settings
{
    public class MaintenanceSettings : IMaintenanceSettingsResponse
    {
        public bool IsMaintenanceOn { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<MaintenanceStatus>))]
        public IMaintenanceStatus Maintenance { get; set; }

        [JsonConverter(typeof(InterfaceTypeConverter<MaintenanceStatus>))]
        public IMaintenanceStatus PreMaintenance { get; set; }
    }
}
