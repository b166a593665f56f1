/*
 * Reports maintenance with a top-level flag, title and message, plus separate IMaintenanceStatus
 * blocks for maintenance and pre-maintenance.
 */
namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface IMaintenanceSettingsResponse
    {
        bool IsMaintenanceOn { get; set; }

        string Title { get; set; }

        string Message { get; set; }

        IMaintenanceStatus Maintenance { get; set; }

        IMaintenanceStatus PreMaintenance { get; set; }
    }
}
