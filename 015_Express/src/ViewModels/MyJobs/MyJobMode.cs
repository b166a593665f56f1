/*
 * Which view a my-jobs screen acts as: job, unsubmitted timecard or interview.
 */
namespace Express.ViewModels.MyJobs
{
    public enum MyJobMode
    {
        AsMyJobView,
        AsUnSubmittedTimecardView,
        AsInterviewView,
    }
}
