/*
 * Represents one day row on the week submission screen. The date and hours come from the day
 * summary. The clock-in, clock-out, break, status, work-time and editability values are filled in
 * afterwards by SubmitHoursViewModel.CreateItems from the matching timecard day. Flags derived
 * from these drive the incomplete marker and the text colours.
 */
using System;
using Express.Extensions;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Splat;

namespace Express.ViewModels.MyJobs
{
    public class SubmitHoursDateSummaryViewModel : ListItemViewModel
    {
        private readonly IDayInWeekSummary _summary;

        public SubmitHoursDateSummaryViewModel(IDayInWeekSummary summary, decimal workedHours)
        {
            _summary = summary;
            // Hours are formatted once with "F", so 7.5 shows as "7.50" under a culture with two
            // decimal digits.
            WorkedHours = workedHours.ToString("F");
        }

        public DateTime? ShiftStart => _summary.ShiftStart;
        /// <summary>
        /// Null when the day has no shift start.
        /// </summary>
        public string DateWorked => _summary.ShiftStart?.TimeCardSummaryDateFormat();
        public string WorkTime { get; set; }
        public string WorkedHours { get; set; }
        public bool HasCarryOverHours { get; set; }
        public TimeCardDayStatus Status { get; set; }
        public bool BreakTimeActive { get; set; }
        public bool HasClockIn { get; set; }
        public bool HasClockOut { get; set; }
        public string ClockedInIncompleteText { get; set; }
        /// <summary>
        /// Clocked in with no clock-out counts as an incomplete entry, which also hides the submit
        /// button on the summary screen.
        /// </summary>
        public bool HasIncompleteTimeEntry => HasClockIn && !HasClockOut;
        /// <summary>
        /// The marker shows for an incomplete entry, an active break, or a day whose status is
        /// Complete.
        /// </summary>
        public bool ShowClockedInIncomplete => HasIncompleteTimeEntry || BreakTimeActive || Status == TimeCardDayStatus.Complete;
        public bool IsEditable { get; set; }
        /// <summary>
        /// Incomplete entries switch both the primary and the secondary text to a separate colour.
        /// </summary>
        public SplatColor SubmitHoursTableItemPrimaryTextColor => HasIncompleteTimeEntry ? SplatColor.FromArgb(179, 30, 58): SplatColor.FromArgb(35, 31, 32);
        public SplatColor SubmitHoursTableItemSecondaryTextColor => HasIncompleteTimeEntry ? SplatColor.FromArgb(179, 30, 58) : SplatColor.FromArgb(74, 74, 74);
    }
}
