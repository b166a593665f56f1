/*
 * Per-day row of a week summary. Shift times are nullable, and hours worked and breaks are
 * decimals.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using System;

namespace Express.Core.Models.Timesheet
{
    public class DayInWeekSummary : IDayInWeekSummary
    {
        public DateTime? ShiftStart { get; set; }

        public DateTime? ShiftEnd { get; set; }

        public decimal HoursWorked { get; set; }

        public decimal Breaks { get; set; }
    }
}
