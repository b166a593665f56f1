/*
 * Declares a settable maintenance flag, an async update returning a bool, and fetching maintenance
 * settings as a message.
 */
using System.Threading.Tasks;

using Express.Messages;

namespace Express.Interfaces
{
    public interface IMaintenanceService
    {
        bool IsInMaintenanceMode { get; set; }

        Task<bool> UpdateMaintenanceModeAsync();

        Task<MaintenanceWithParametersMessage> GetMaintenanceSettingsAsync();
    }
}
