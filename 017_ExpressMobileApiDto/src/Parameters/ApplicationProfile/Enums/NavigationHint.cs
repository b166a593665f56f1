/*
 * App destinations numbered 1 to 6: job search, interview details and my-job views.
 */
namespace Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums
{
    public enum NavigationHint
    {
        JobSearch = 1,
        InterviewDetails = 2,
        MyJobDetails = 3,
        MyJobsActive = 4,
        MyJobSchedule = 5,
        MyJobLocation = 6
    }
}
