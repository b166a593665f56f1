/*
 * Shows one assigned job as a next-shift list item, deriving its display strings from the wrapped
 * job on each read.
 */
using Express.Extensions;
using Express.Helpers;
using MvvmCross.Commands;
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.ViewModels.Profile
{
    public class ProfileNextShiftViewModel : ListItemViewModel
    {
        readonly IAssignedJob _job;

        public ProfileNextShiftViewModel(IAssignedJob item)
        {
            _job = item;
        }

        /// <summary>
        /// Produces "start date start time - end time" only when the job has a next shift, and
        /// otherwise an empty string. A null start gives blank date and time parts.
        /// </summary>
        public string TimeDescription => _job.HasNextShift() 
            ? $"{_job.ShiftStart?.WeekdayMonthDayDateFormat()} {_job.ShiftStart?.DefaultTimeFormat()} - {_job.ShiftEnd.DefaultTimeFormat()}"
            : string.Empty;

        public string Client => _job.ClientName;

        public string JobTitle => _job.JobTitle;

        public string ClockIcon => "\uF017";
    }
}
