/*
 * Answers questions about one timecard day by combining its status, its event list, and the
 * assigned job's dates and weekly schedule. It tells whether the day is editable, clocked in or
 * out, on a break, scheduled, or inside the assignment. Paid events mark worked time and unpaid
 * events mark breaks, and an event with no end time is still open. Several checks read
 * ShiftStart.Value, so the day must carry a shift start.
 */
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using System;
using System.Linq;

namespace Express.Helpers
{
    public static class TimeCardDayHelper
    {
        public static bool IsReadOnly(this ITimeCardDay day)
        {
            // Pending, submitted and approved days cannot be edited; any other status can.
            return day.Status == TimeCardDayStatus.Pending
                || day.Status == TimeCardDayStatus.Submitted
                || day.Status == TimeCardDayStatus.Approved;
        }

        public static bool HasClockIn(this ITimeCardDay day)
        {
            // Any paid event counts as a clock-in, even one that has already ended.
            return day.Events.Any(e => e.EventType == TimeCardEventType.Paid);
        }

        public static bool HasClockOut(this ITimeCardDay day)
        {
            return day.Events.Any(e => e.EventType == TimeCardEventType.Paid && e.EndTime.HasValue);
        }

        public static bool HasSubmitted(this ITimeCardDay day)
        {
            return day.SubmitDate.HasValue;
        }

        public static bool CanClockIn(this ITimeCardDay day, IAssignedDetailedJob job)
        {
            // Clock-in requires time logging on the job, an editable day with no paid event yet, a
            // shift starting today by the device date, and a date inside the assignment.
            if (job.IsTimeLoggingEnabled && !day.IsReadOnly() && !day.HasClockIn())
            {
                if (day.ShiftStart.Value.Date == DateTime.Today.Date)
                {
                    return day.IsWithinAssignedJobDates(job);
                }
            }

            return false;
        }

        public static bool IsWorking(this ITimeCardDay day)
        {
            // An open paid event means working only while the latest event is not an open break.
            // For example, an open paid event followed by an open unpaid event reports on break,
            // not working.
            return day.Events.Any(e => e.EventType == TimeCardEventType.Paid && !e.EndTime.HasValue) && !day.IsOnBreak();
        }

        public static bool IsOnBreak(this ITimeCardDay day)
        {
            // Only the last event in the list decides; an open unpaid event followed by any other
            // event does not count as a break.
            var lastEvent = day.Events.LastOrDefault();

            if (lastEvent == null)
            {
                return false;
            }

            if (lastEvent.EventType == TimeCardEventType.Unpaid)
            {
                return !lastEvent.EndTime.HasValue;
            }

            return false;
        }

        public static bool IsMarked(this ITimeCardDay timeCardDay, IAssignedDetailedJob job)
        {
            if (timeCardDay.IsWorkingDay(job))
            {
                return timeCardDay.ShiftStart != null;
            }

            return false;
        }

        public static bool IsWorkingDay(this ITimeCardDay day, IAssignedDetailedJob job)
        {
            // A day with any recorded event counts as a working day even when it is off the weekly
            // schedule or outside the assignment.
            return day.IsScheduled(job) || day.Events.Any();
        }

        public static bool IsScheduled(this ITimeCardDay day, IAssignedDetailedJob job)
        {
            // Matches the weekday of the shift start against the job's weekly schedule entries.
            return day.IsWithinAssignedJobDates(job) && job.WeekSchedule.Any(s => s.Day == day.ShiftStart.Value.DayOfWeek);
        }

        public static TimeCardDayStatus GetAssignedStatus(this ITimeCardDay day, IAssignedDetailedJob job)
        {
            if (!day.IsWithinAssignedJobDates(job))
            {
                return TimeCardDayStatus.NotAssigned;
            }

            return day.Status;
        }

        public static bool IsWithinAssignedJobDates(this ITimeCardDay day, IAssignedDetailedJob job)
        {
            // Compares calendar dates only, so times of day are ignored. A missing AssignmentEnd
            // leaves the assignment open-ended.
            if(day.ShiftStart.Value.Date >= job.AssignmentStart.Date)
            {
                if (job.AssignmentEnd.HasValue)
                {
                    return day.ShiftStart.Value.Date <= job.AssignmentEnd.Value.Date;
                }

                return true;
            }
            
            return false;
        }
        public static bool TwentyFourHoursFromClockInElapsed(this ITimeCardDay day)
        {
            DateTime dateTimeNow = DateTime.Now;
            ITimeCardEvent timeCardOpenEvent = day.Events.FirstOrDefault(e => e.EventType == TimeCardEventType.Paid);
            // Measured from the start of the first paid event to the local clock, and exactly 24
            // hours counts. A clock-in at 08:00 yesterday returns true at 08:00 today, and a day
            // without a paid event returns false.
            bool clocked24HoursAgo = (timeCardOpenEvent != null) && (dateTimeNow - timeCardOpenEvent.StartTime >= TimeSpan.FromHours(24));

            return clocked24HoursAgo;
        }
    }
}
