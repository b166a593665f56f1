/*
 * One scheduled day: its DayStatus, nullable submit date, non-nullable shift start and end, worked
 * time as Hours and Minutes, and the clock and break events on its timeline.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IDayDetails
    {
        string Key { get; }
        DayStatus Status { get; }
        DateTime? SubmitDate { get; }
        DateTime ShiftStart { get; }
        DateTime ShiftEnd { get; }
        int Hours { get; }
        int Minutes { get; }
        IEnumerable<ITimelineEvent> TimelineEvents { get; }
    }
}
