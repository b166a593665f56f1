/*
 * Exposes one read-only flag, IsNextDay, and offers no way to set it.
 */
namespace Express.ViewModels.MyJobs
{
    public interface IEditShiftDateTimeViewModel
    {
        bool IsNextDay { get; }
    }
}
