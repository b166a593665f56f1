/*
 * Timecard states: unsubmitted, submitted, removed, approved, unknown and pay date set.
 */
namespace Express.ViewModels.MyJobs
{
    public enum TimecardStatus
    {
        Unsubmitted,
        Submitted,
        Removed,
        Approved,
        Unknown,
        PayDateSet
    }
}
