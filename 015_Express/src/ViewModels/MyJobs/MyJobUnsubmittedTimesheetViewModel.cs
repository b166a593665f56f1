/*
 * Wraps one unsubmitted timesheet as a list row. Its period is shown as a single "start - end"
 * string, with both dates in the slash-separated month/day/year format. Text is set separately and
 * does not come from the wrapped timesheet.
 */
using Express.Extensions;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.ViewModels.MyJobs
{
    public class MyJobUnsubmittedTimesheetViewModel : ListItemViewModel
    {
        public string Text { get; set; }
        private readonly IUnsubmittedTimesheet _unsubmittedTimesheet;

        public MyJobUnsubmittedTimesheetViewModel(IUnsubmittedTimesheet item)
        {
            _unsubmittedTimesheet = item;
        }

        public string DateRange => _unsubmittedTimesheet.PeriodStart.DefaultMonthDayYearDateFormatWithSlashes() + " - " + _unsubmittedTimesheet.PeriodEnd.DefaultMonthDayYearDateFormatWithSlashes();
    }
}
