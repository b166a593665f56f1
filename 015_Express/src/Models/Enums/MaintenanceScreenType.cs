/*
 * Two maintenance screen variants: Maintenance and PreMaintenance.
 */
namespace Express.Models.Enums
{
    public enum MaintenanceScreenType
    {
        Maintenance,
        PreMaintenance
    }
}
