/*
 * Maintenance screen commands: Show, Hide or Update.
 */
namespace Express.Services
{
    public enum MaintenanceScreenState
    {
        Show,
        Hide,
        Update
    }
}
