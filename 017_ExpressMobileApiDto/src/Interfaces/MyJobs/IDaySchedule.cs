/*
 * Gives one weekday's scheduled shift start and end times.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IDaySchedule
    {
        DayOfWeek Day { get; }
        DateTime ShiftStart { get; }
        DateTime ShiftEnd { get; }
    }
}
