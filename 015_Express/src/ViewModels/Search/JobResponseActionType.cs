/*
 * Action attached to a job response: none, schedule interview or interview date.
 */
namespace Express.ViewModels.Search
{
    public enum JobResponseActionType
    {
        None,
        ScheduleInterview,
        InterviewDate
    }
}
