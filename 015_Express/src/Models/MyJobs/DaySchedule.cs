/*
 * Pairs a weekday with its shift start and end times. It offers an empty constructor for
 * property-by-property filling and a constructor that sets all three values at once.
 */
using System;
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.Models.MyJobs
{
    public class DaySchedule : IDaySchedule
    {
        public DayOfWeek Day { get; set; }
        public DateTime ShiftStart { get; set; }
        public DateTime ShiftEnd { get; set; }

        public DaySchedule()
        { }

        public DaySchedule(DayOfWeek day, DateTime shiftStart, DateTime shiftEnd)
        {
            Day = day;
            ShiftStart = shiftStart;
            ShiftEnd = shiftEnd;
        }

    }
}
