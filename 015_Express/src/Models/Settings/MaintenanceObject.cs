/*
 * A MaintenanceStatus tagged with the maintenance screen it is for. The only constructor is
 * private, so instances come from the two factories. Each factory copies IsOn, Title and Message
 * from the given status and sets MaintenanceScreenType to PreMaintenance or Maintenance.
 */
using Express.Models.Enums;
using Express.MobileApi.Dto.Interfaces.Settings;

namespace Express.Models.Settings
{
    public class MaintenanceObject : MaintenanceStatus
    {
        public MaintenanceScreenType MaintenanceScreenType { get; set; }

        /// <summary>
        /// A null status throws NullReferenceException at its first access.
        /// </summary>
        private MaintenanceObject(IMaintenanceStatus maintenanceStatus)
        {
            IsOn = maintenanceStatus.IsOn;
            Title = maintenanceStatus.Title;
            Message = maintenanceStatus.Message;
        }

        public static MaintenanceObject CreatePreMaintenanceObject(IMaintenanceStatus maintenanceStatus)
        {
            return new MaintenanceObject(maintenanceStatus)
            {
                MaintenanceScreenType = MaintenanceScreenType.PreMaintenance
            };
        }

        public static MaintenanceObject CreateMaintenanceObject(IMaintenanceStatus maintenanceStatus)
        {
            return new MaintenanceObject(maintenanceStatus)
            {
                MaintenanceScreenType = MaintenanceScreenType.Maintenance
            };
        }
    }
}
