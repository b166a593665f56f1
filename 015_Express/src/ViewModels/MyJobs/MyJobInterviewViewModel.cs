/*
 * Wraps an interview for a list row, exposing its company name and formatted date, and uses an
 * empty string when the date formatter returns null.
 */
namespace Express.ViewModels.MyJobs
{
    using Express.Helpers;
    using Express.MobileApi.Dto.Interfaces.Interviews;

    public class MyJobInterviewViewModel : ListItemViewModel
    {
        IInterview _interview;

        public string CompanyName => _interview.CompanyName;

        public string ScheduledDate => _interview.InterviewDate.DayMonthYearHours() ?? "";

        public MyJobInterviewViewModel(IInterview item)
        {
            _interview = item;
        }
    }
}
