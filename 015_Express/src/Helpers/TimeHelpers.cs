/*
 * Date and time helpers for display and arithmetic: week boundaries with Monday as the default
 * start, formatting into fixed patterns, and building dates by replacing single components. Most
 * formatters use the culture from CultureHelper. Those built on InvariantCulture always give
 * English names and AM/PM markers. Period and the timeline break format work together, comparing
 * AM/PM designators to choose between two output styles.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Express.Helpers
{
    public static class TimeHelpers
    {
        /// <summary>
        /// Either bound may be blank. Both blank give an empty string; a missing end gives "from -
        /// " plus the CurrentDate resource text; a missing start gives the To resource text
        /// followed by the end.
        /// </summary>
        public static string GetTimeFrames(string fromDate, string toDate)
        {
            if (string.IsNullOrWhiteSpace(toDate) && string.IsNullOrWhiteSpace(fromDate))
                return string.Empty;

            if (string.IsNullOrWhiteSpace(toDate))
                return fromDate + " - " + Resources.General.CurrentDate;

            return string.IsNullOrWhiteSpace(fromDate) ? Resources.General.To + " " + toDate : fromDate + " - " + toDate;
        }

        /// <summary>
        /// Counts days back to the starting weekday and wraps negative counts by adding 7. With a
        /// Monday start, Wednesday gives 3 - 1 = 2 days back, and Sunday gives 0 - 1 = -1, which
        /// becomes 6 days back to the previous Monday. The result is midnight of that date.
        /// </summary>
        public static DateTime BeginningOfWeek(this DateTime value, DayOfWeek startingDay = DayOfWeek.Monday)
        {
            var ret = (int) value.DayOfWeek - (int) startingDay;

            if (ret < 0)
            {
                ret = ret + 7;
            }

            return value.AddDays(-1 * ret).Date;
        }

        /// <summary>
        /// Gettin the end of the time where week is monday to Sunday
        /// </summary>
        public static DateTime EndOfTheWeek(this DateTime value) => value
                                                                    .BeginningOfWeek()
                                                                    .AddDays(6);

        public static string DefaultDateFormat(this DateTime dateTime) => dateTime.ToString(format: "D", provider: CultureHelper.GetCurrentOrDefaultCultureInfo());

        public static string TimeCardSummaryDateFormat(this DateTime dateTime) => dateTime.ToString(format: "dddd, MMMM d, yyyy", provider: CultureHelper.GetCurrentOrDefaultCultureInfo());

        public static string WeekdayMonthDayDateFormat(this DateTime dateTime) => dateTime.ToString(format: "dddd, MMMM d", provider: CultureHelper.GetCurrentOrDefaultCultureInfo());

        /// <summary>
        /// Uses InvariantCulture, so weekday and month names stay in English whatever the user's
        /// culture.
        /// </summary>
        public static string WeekdayMonthDdYyyyFormat(this DateTime dateTime) => dateTime.ToString(format: "dddd, MMMM dd, yyyy", provider: CultureInfo.InvariantCulture);

        public static string MonthDayYearDateFormat(this DateTime dateTime) => dateTime.ToString(format: "MMMM dd, yyyy", provider: CultureHelper.GetCurrentOrDefaultCultureInfo());

        public static string ShortMonthDayYearDateFormat(this DateTime dateTime) => dateTime.ToString(format: "MMM dd, yyyy", provider: CultureHelper.GetCurrentOrDefaultCultureInfo());

        /// <summary>
        /// Fixed month/day/year order with slashes, independent of culture.
        /// </summary>
        public static string DefaultMonthDayYearDateFormatWithSlashes(this DateTime dateTime) => dateTime.ToString(format: "MM/dd/yyyy", provider: CultureInfo.InvariantCulture);

        /// <summary>
        /// A null value formats to an empty string instead of throwing.
        /// </summary>
        public static string DayMonthYearHours(this DateTime? dateTime) => dateTime?.ToString(format: "dddd, MMMM d, yyyy hh:mm tt", provider: CultureInfo.InvariantCulture)
                                                                            ?? string.Empty;

        /// <summary>
        /// Without an explicit culture it falls back to DefaultThreadCurrentCulture. If that is
        /// also null, ToString uses the thread's current culture.
        /// </summary>
        public static string MonthYearDateFormat(this DateTime dateTime, CultureInfo cultureInfo = null) => dateTime.ToString(format: "MM/yyyy", provider: cultureInfo ?? CultureInfo.DefaultThreadCurrentCulture);

        /// <summary>
        /// Uses the short time pattern, removes spaces and lowercases the result, so an en-US "3:05
        /// PM" becomes "3:05pm".
        /// </summary>
        public static string DefaultTimeFormat(this DateTime dateTime) => dateTime.ToString(format: "t", provider: CultureHelper.GetCurrentOrDefaultCultureInfo())
                                                                              .Replace(oldValue: " ", newValue: "")
                                                                              .ToLower();

        public static string DefaultTimeFormat(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return string.Empty;

            return dateTime.Value.DefaultTimeFormat();
        }

        public static string HhMmAmPmFormat(this DateTime dateTime) => dateTime.ToString(format: "hh:mm tt", provider: CultureInfo.InvariantCulture);

        public static string HhMmAmPmFormat(this DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return string.Empty;

            return dateTime.Value.HhMmAmPmFormat();
        }

        /// <summary>
        /// When both times fall in the same period, each is written as "h:mm" in the thread's
        /// current culture, followed by the period's enum name and a trailing space; for example,
        /// 9:00 and 10:15 in the morning give "9:00 am - 10:15 am ". Otherwise each time uses
        /// DefaultTimeFormat, for example "11:30am - 1:00pm".
        /// </summary>
        public static string DefaultTimelineBreakTimeFormat(this DateTime start, DateTime end)
        {
            return Period(start) == Period(end) ?
                start.ToString(format: "h:mm") + " " + Period(start) + " - " + end.ToString(format: "h:mm") + " " + Period(end) + " " :
                start.DefaultTimeFormat() + " - " + end.DefaultTimeFormat();
        }

        /// <summary>
        /// Lowercases the culture's AM/PM designator and parses it into TimePeriod. Anything that
        /// fails to parse, such as an empty designator, falls back to am.
        /// </summary>
        public static TimePeriod Period(this DateTime dateTime) => dateTime.ToString(format: "tt", provider: CultureHelper.GetCurrentOrDefaultCultureInfo())
                                                                          .ToLower()
                                                                          .ToTimePeriod();

        private static TimePeriod ToTimePeriod(this string stringValue)
        {
            return !Enum.TryParse(stringValue, out TimePeriod timePeriod) ? TimePeriod.am : timePeriod;
        }

        /// <summary>
        /// Parses with en-US rules. A string that fails to parse yields DateTime.MinValue, because
        /// TryParse sets its output to default and the result is ignored.
        /// </summary>
        public static DateTime USCultureDate(this string dateString)
        {
            DateTime.TryParse(dateString, new CultureInfo(name: "en-US"), DateTimeStyles.None, out var convertedDate);

            return convertedDate;
        }

        public static DateTime Tomorrow(this DateTime dateTime) => dateTime.AddDays(1);

        /// <summary>
        /// Sets the time to 23:59:59 with zero milliseconds; the Kind of the input is not carried
        /// over.
        /// </summary>
        public static DateTime EndOfDay(this DateTime dateTime)
            => new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour: 23, minute: 59, second: 59);

        public static DateTime Yesterday(this DateTime dateTime) => dateTime.AddDays(-1);

        /// <summary>
        /// Builds a new DateTime, so a day that is invalid for the month, such as 31 in April,
        /// throws ArgumentOutOfRangeException; milliseconds are dropped.
        /// </summary>
        public static DateTime SetDay(this DateTime dateTime, int day, bool resetSecond = false)
            => new DateTime(dateTime.Year, dateTime.Month, day, dateTime.Hour, dateTime.Minute, resetSecond ? 0 : dateTime.Second);

        /// <summary>
        /// Takes the calendar date from referenceDate and the time of day from dateTime.
        /// </summary>
        public static DateTime SetDate(this DateTime dateTime, DateTime referenceDate, bool resetSecond = false)
            => new DateTime(referenceDate.Year, referenceDate.Month, referenceDate.Day, dateTime.Hour, dateTime.Minute,
                resetSecond ? 0 : dateTime.Second);

        /// <summary>
        /// As with SetDay, moving 29 February into a non-leap year throws.
        /// </summary>
        public static DateTime SetYear(this DateTime dateTime, int year, bool resetSecond = false)
                        => new DateTime(year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, resetSecond ? 0 : dateTime.Second);

        /// <summary>
        /// With both values the earlier one wins; with one value, that one is returned; with
        /// neither, the result is null.
        /// </summary>
        public static DateTime? GetEarliestDateTime(DateTime? date1, DateTime? date2)
        {
            if (date1.HasValue && date2.HasValue)
                return new List<DateTime> {date1.Value, date2.Value}.Min();

            return date1 ?? date2;
        }

        /// <summary>
        /// Mirrors GetEarliestDateTime but keeps the later value.
        /// </summary>
        public static DateTime? GetLatestDateTime(DateTime? date1, DateTime? date2)
        {
            if (date1.HasValue && date2.HasValue)
                return new List<DateTime> {date1.Value, date2.Value}.Max();

            return date1 ?? date2;
        }
    }
}
