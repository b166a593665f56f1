/*
 * One on/off maintenance phase with its title and message.
 */
namespace Express.MobileApi.Dto.Interfaces.Settings
{
    public interface IMaintenanceStatus
    {
        bool IsOn { get; set; }

        string Title { get; set; }

        string Message { get; set; }
    }
}
