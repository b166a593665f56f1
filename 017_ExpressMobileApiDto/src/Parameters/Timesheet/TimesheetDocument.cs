/*
 * A full weekly timesheet as flat data: assignment and period dates, client, job, worker and
 * supervisor names, and hours by category. It also holds an overall Status with a field and office
 * breakdown in StatusDetail, plus validation results and audit stamps. Its per-day data comes in
 * three separate lists, DailyTimeCaptures, DailyTotals and DaysWorked, and no code here ties them
 * together or recomputes the hour totals. It is embedded in TimeCard and sent whole by
 * UpdatedTimesheetParams.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class TimesheetDocument : ITimesheet
    {
        public DateTime AssignmentEnd { get; set; }

        public DateTime AssignmentStart { get; set; }

        public decimal CarryOverHours { get; set; }

        public int ClientCtlNum { get; set; }

        public string ClientDepartment { get; set; }

        public string ClientName { get; set; }

        public string ClientNameFormatted { get; set; }

        public DateTime CreateDate { get; set; }

        public string CreateUser { get; set; }

        public List<ExpressDailyTimeCapture> DailyTimeCaptures { get; set; }

        public List<ExpressDailyTotal> DailyTotals { get; set; }

        /// <summary>
        /// DateTested and LastPossible may be null. The assignment, period and EarliestPossible
        /// dates cannot, so an unset one stays DateTime.MinValue.
        /// </summary>
        public DateTime? DateTested { get; set; }

        public List<ExpressDailySummary> DaysWorked { get; set; }

        public decimal DoubleTimeHours { get; set; }

        public DateTime EarliestPossible { get; set; }

        public string Exceptions { get; set; }

        public bool HasComments { get; set; }

        public bool? IsExempt { get; set; }

        public string JobTitle { get; set; }

        public string Key { get; set; }

        public DateTime? LastPossible { get; set; }

        public decimal OvertimeHours { get; set; }

        public DateTime PeriodStart { get; set; }

        public string QuestFirstName { get; set; }

        public string QuestLastName { get; set; }

        public string QuestMiddleName { get; set; }

        public string QuestNameFormatted { get; set; }

        public decimal RegularHours { get; set; }

        public string ShiftName { get; set; }

        public ExpressStatus Status { get; set; }

        public TimesheetStatusDetail StatusDetail { get; set; }

        public string StatusReason { get; set; }

        public int SupervisorCtlNum { get; set; }

        public string SupervisorFirstName { get; set; }

        public string SupervisorLastName { get; set; }

        public TimesheetType TimesheetType { get; set; }

        public decimal TotalHours { get; set; }

        public DateTime UpdateDate { get; set; }

        public string UpdateUser { get; set; }

        /// <summary>
        /// This is the only DateTimeOffset member, so it keeps an offset where the other stamps do
        /// not.
        /// </summary>
        public DateTimeOffset? UserTimeStampUtc { get; set; }

        public UserType UserType { get; set; }

        /// <summary>
        /// A stored count, not derived from ValidationResults in this class.
        /// </summary>
        public int ValidationErrorCount { get; set; }

        public List<TimesheetValidationTest> ValidationResults { get; set; }
    }
}
