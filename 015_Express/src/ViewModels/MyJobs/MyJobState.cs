/*
 * Which job section is shown: details, schedule or location.
 */
namespace Express.ViewModels.MyJobs
{
    public enum MyJobState
    {
        JobDetails,
        JobSchedule,
        JobLocation,
    }
}
