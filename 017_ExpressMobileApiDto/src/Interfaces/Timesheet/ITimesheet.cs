/*
 * Full timesheet record for one assignment: client, job, worker and supervisor names, assignment
 * dates, regular, overtime, double-time and total hours, an ExpressStatus with a StatusDetail
 * breakdown, validation results and audit fields. Its lists hold concrete types:
 * ExpressDailyTimeCapture, ExpressDailyTotal, ExpressDailySummary and TimesheetValidationTest.
 * ITimeCard exposes one of these records as TimesheetDocument.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface ITimesheet
    {
        /// <summary>
        /// AssignmentEnd is non-nullable here, while IAssignedJob.AssignmentEnd is nullable.
        /// </summary>
        DateTime AssignmentEnd { get; set; }
        DateTime AssignmentStart { get; set; }
        decimal CarryOverHours { get; set; }
        int ClientCtlNum { get; set; }
        string ClientDepartment { get; set; }
        string ClientName { get; set; }
        string ClientNameFormatted { get; set; }
        DateTime CreateDate { get; set; }
        string CreateUser { get; set; }
        List<ExpressDailyTimeCapture> DailyTimeCaptures { get; set; }
        List<ExpressDailyTotal> DailyTotals { get; set; }
        DateTime? DateTested { get; set; }
        List<ExpressDailySummary> DaysWorked { get; set; }
        decimal DoubleTimeHours { get; set; }
        DateTime EarliestPossible { get; set; }
        string Exceptions { get; set; }
        bool HasComments { get; set; }
        /// <summary>
        /// A nullable bool, so it has three states: true, false or unset.
        /// </summary>
        bool? IsExempt { get; set; }
        string JobTitle { get; set; }
        string Key { get; set; }
        /// <summary>
        /// LastPossible is nullable while EarliestPossible is not.
        /// </summary>
        DateTime? LastPossible { get; set; }
        decimal OvertimeHours { get; set; }
        DateTime PeriodStart { get; set; }
        string QuestFirstName { get; set; }
        string QuestLastName { get; set; }
        string QuestMiddleName { get; set; }
        string QuestNameFormatted { get; set; }
        decimal RegularHours { get; set; }
        string ShiftName { get; set; }
        ExpressStatus Status { get; set; }
        TimesheetStatusDetail StatusDetail { get; set; }
        string StatusReason { get; set; }
        int SupervisorCtlNum { get; set; }
        string SupervisorFirstName { get; set; }
        string SupervisorLastName { get; set; }
        TimesheetType TimesheetType { get; set; }
        decimal TotalHours { get; set; }
        DateTime UpdateDate { get; set; }
        string UpdateUser { get; set; }
        /// <summary>
        /// A DateTimeOffset, so the UTC offset travels with the value, unlike the DateTime members.
        /// </summary>
        DateTimeOffset? UserTimeStampUtc { get; set; }
        UserType UserType { get; set; }
        /// <summary>
        /// A separate integer; nothing here ties it to the count of ValidationResults.
        /// </summary>
        int ValidationErrorCount { get; set; }
        List<TimesheetValidationTest> ValidationResults { get; set; }
    }
}
