/*
 * One day's timesheet summary: shift in and out times, hours worked, total breaks, carry-over
 * hours, an ExpressStatus with its date, the TimesheetType and the day's time captures, plus
 * create and update audit fields. DailyTimeCaptures holds concrete ExpressDailyTimeCapture objects
 * rather than the interface type.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IExpressDailySummary
    {
        decimal CarryOverHours { get; set; }
        DateTime CreateDate { get; set; }
        string CreateUser { get; set; }
        List<ExpressDailyTimeCapture> DailyTimeCaptures { get; set; }
        DateTime Day { get; set; }
        DateTime EarliestPossible { get; set; }
        decimal HoursWorked { get; set; }
        string Key { get; set; }
        DateTime? ShiftTimeIn { get; set; }
        DateTime? ShiftTimeOut { get; set; }
        ExpressStatus Status { get; set; }
        DateTime? StatusDate { get; set; }
        TimesheetType TimesheetType { get; set; }
        decimal TotalBreaks { get; set; }
        DateTime UpdateDate { get; set; }
        string UpdateUser { get; set; }
    }
}
