/*
 * Status shape used for maintenance: whether it is on, with a title and a message.
 */
using Express.MobileApi.Dto.Interfaces.Settings;

namespace Express.Models.Settings
{
    public class MaintenanceStatus : IMaintenanceStatus
    {
        public bool IsOn { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
