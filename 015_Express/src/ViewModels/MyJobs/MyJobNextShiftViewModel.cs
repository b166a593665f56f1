/*
 * Builds the next-shift row for an assigned job. TimeDescription is empty unless the job has a
 * next shift, and otherwise joins the start date, start time and end time. The schedule details
 * text comes from the overtime policy and is shown only when that policy is not empty. HasDetails
 * is true only for jobs of the Assignment type.
 */
namespace Express.ViewModels.MyJobs
{
    using System;
    using MvvmCross.Commands;
    using Express.MobileApi.Dto.Interfaces.MyJobs;
    using Express.Resources;
    using Express.Helpers;
    using Serilog;
    using Express.Extensions;
    using Express.MobileApi.Dto.Parameters.MyJobs.Enums;


    public class MyJobNextShiftViewModel : ListItemViewModel
    {
        private readonly IAssignedJob _job;

        public MyJobNextShiftViewModel(IAssignedJob item, string scheduleDetailsText)
        {
            _job = item;

            ScheduleDetailsTitleText = scheduleDetailsText;
            ScheduleDetailsMessageText = item.OvertimePolicy;
            // Visibility is fixed here from the same policy text, so a later change to
            // ScheduleDetailsMessageText does not update it.
            ShowScheduleDetails = !item.OvertimePolicy.IsNullOrEmpty();

        }

        public string TimeDescription
        {
            get
            {
                // HasNextShift decides whether a shift is shown at all, so a job without one
                // yields an empty description rather than partial text.
                if (!_job.HasNextShift())
                {
                    return string.Empty;
                }

                return _job.ShiftStart?.WeekdayMonthDayDateFormat() + " " + _job.ShiftStart?.DefaultTimeFormat() + " - " + _job.ShiftEnd.DefaultTimeFormat();
            }
        }

        /// <summary>
        /// Only Assignment jobs report details, and every other job type reports none.
        /// </summary>
        public bool HasDetails => _job.Type.Equals(MyJobType.Assignment);

        public string ClockIcon => "\uF017";

        public string ScheduleDetailsTitleText { get; set; }

        public string ScheduleDetailsMessageText { get; set; }

        public bool ShowScheduleDetails { get; set; }
    }
}
