/*
 * Extension helpers over time cards: week navigation derived from the first day's shift start,
 * lookups of days by date or position, submission checks and conversion to the parameter TimeCard
 * type. Many helpers read Days without a null check, so callers must supply a card with a
 * populated day list. StartingDate also needs the first day to have a ShiftStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;

namespace Express.Helpers
{
    public static class TimeCardHelper
    {
        /// <summary>
        /// Throws if Days is empty or the first day has no ShiftStart; the time of day is dropped.
        /// The previous-week and next-week helpers shift this date by seven days.
        /// </summary>
        public static DateTime StartingDate(this ITimeCard timeCard) => timeCard.Days
                                                                                .First()
                                                                                .ShiftStart
                                                                                .Value
                                                                                .Date;

        public static DateTime BeginningOfPreviousWeek(this ITimeCard timeCard) => timeCard.StartingDate()
                                                                                           .AddDays(-7);

        public static DateTime BeginningOfNextWeek(this ITimeCard timeCard) => timeCard.StartingDate().AddDays(7);

        /// <summary>
        /// Unlike most helpers here, this one tolerates a null Days list and returns false for it.
        /// </summary>
        public static bool ContainNextWeekCarryOverHours(this ITimeCard timeCard)
        {
            var days = timeCard.Days;
            return days != null && days.Any(x => x.NextWeekCarryOverHours > 0);
        }

        /// <summary>
        /// The query runs lazily when enumerated. Each marked day must have a ShiftStart, or
        /// reading Value throws.
        /// </summary>
        public static IEnumerable<DateTime> MarkedDates(this ITimeCard timeCard, IAssignedDetailedJob job)
        {
            return from d in timeCard.Days
                   where d.IsMarked(job)
                   select d.ShiftStart.Value;
        }

        /// <summary>
        /// Matches on the date part only, so any time on the same calendar day matches. Days
        /// without a ShiftStart never match, and null is returned when no day does.
        /// </summary>
        public static ITimeCardDay DayMatchingShiftStartDate(this ITimeCard timeCard, DateTime dateTime)
        {
            return timeCard.Days
                          .FirstOrDefault(d => d.ShiftStart?.Date == dateTime.Date);
        }

        /// <summary>
        /// Returns null for a null day, a null or empty list, or a day the list's equality check
        /// does not find; otherwise returns the day's zero-based position.
        /// </summary>
        public static int? IndexOf(this ITimeCard timeCard, ITimeCardDay day)
        {
            if (day == null)
                return null;

            if (timeCard.Days == null || !timeCard.Days.Any())
                return null;

            var result = timeCard.Days.ToList().IndexOf(day);

            return result < 0 ? (int?) null : result;
        }

        /// <summary>
        /// Takes the submit date of the first day that has one, or null if none does.
        /// </summary>
        public static DateTime? SubmitDate(this ITimeCard timeCard) => timeCard.Days.FirstOrDefault(x => x.SubmitDate.HasValue)?.SubmitDate;

        /// <summary>
        /// Copies only the key, days and timesheet document. Days is assigned as is, so the result
        /// shares the same collection.
        /// </summary>
        public static Express.MobileApi.Dto.Parameters.TimeCard.TimeCard ToTimeCard(this ITimeCard timeCard) => new Express.MobileApi.Dto.Parameters.TimeCard.TimeCard
        {
            Key                = timeCard.Key,
            Days               = timeCard.Days,
            TimesheetDocument  = timeCard.TimesheetDocument
        };

        /// <summary>
        /// A card counts as submitted when any day is Submitted or Approved; other statuses alone do
        /// not count.
        /// </summary>
        public static bool IsTimeCardSubmitted(this ITimeCard timeCard)
        {
            var hasSavedDays = timeCard.Days
                      .Any(d => d.Status == TimeCardDayStatus.Submitted);

            var hasApprovedDays = timeCard.Days
                      .Any(d => d.Status == TimeCardDayStatus.Approved);

            return hasSavedDays || hasApprovedDays;
        }

        /// <summary>
        /// The key must contain at least one '-', or indexing the second segment throws. The
        /// replacement date is the Sunday that ends the week: a Monday start (DayOfWeek 1) adds 6
        /// days, while a Sunday start (0) adds 7 and lands on the following Sunday. The time of day
        /// of beginningOfWeek carries into the ticks, because AddDays keeps it.
        /// </summary>
        public static string EncodeTimecardKeyForSelectedWeek(string key, DateTime beginningOfWeek)
        {
            //Convert to array to change the value of the timeCard beginning ticks
            var arr = key.Split('-');

            //Last day of week date
            var lastDayOfWeek = beginningOfWeek.AddDays(7 - (int) beginningOfWeek.DayOfWeek);

            //Update the week ticks with the last day of the week
            arr[1] = lastDayOfWeek.Ticks.ToString();

            //Rejoin the array
            return string.Join("-", arr);
        }
    }
}
