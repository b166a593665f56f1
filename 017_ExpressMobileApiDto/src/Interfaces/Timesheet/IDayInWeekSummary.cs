/*
 * Per-day summary with nullable shift times and decimal hours worked and breaks.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IDayInWeekSummary
    {
        DateTime? ShiftStart { get; }
        DateTime? ShiftEnd { get; }
        decimal HoursWorked { get; }
        decimal Breaks { get; }
    }
}
