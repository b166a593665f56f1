/*
 * Holds one day's shift times, hours and breaks within a week summary. Id has no AutoIncrement, so
 * the caller sets it, and WeekSummaryId links the row to SQLiteWeekSummary.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Express.Core.Services.Persistence.Models.Timesheet
{
    public class SQLiteDayInWeekSummary : IDayInWeekSummary
    {
        [PrimaryKey]
        public int Id { get; set; }

        [ForeignKey(typeof(SQLiteWeekSummary))]
        public int WeekSummaryId { get; set; }
        public DateTime? ShiftStart { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public decimal HoursWorked { get; set; }
        public decimal Breaks { get; set; }
    }
}
