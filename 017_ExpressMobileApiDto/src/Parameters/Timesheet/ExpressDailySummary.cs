/*
 * Per-day timesheet summary: shift in and out times, hours worked, total breaks, carry-over hours,
 * status and timesheet type. It holds the day's time captures as concrete ExpressDailyTimeCapture
 * objects, plus create and update audit fields. TimesheetDocument keeps a list of these in
 * DaysWorked.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class ExpressDailySummary : IExpressDailySummary
    {
        #region public properties
        public decimal CarryOverHours { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUser { get; set; }
        public List<ExpressDailyTimeCapture> DailyTimeCaptures { get; set; }
        public DateTime Day { get; set; }
        public DateTime EarliestPossible { get; set; }
        public decimal HoursWorked { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// ShiftTimeIn and ShiftTimeOut may be null, unlike Day and EarliestPossible, which fall
        /// back to DateTime.MinValue when unset.
        /// </summary>
        public DateTime? ShiftTimeIn { get; set; }
        public DateTime? ShiftTimeOut { get; set; }
        public ExpressStatus Status { get; set; }
        public DateTime? StatusDate { get; set; }
        public TimesheetType TimesheetType { get; set; }
        public decimal TotalBreaks { get; set; }
        public DateTime UpdateDate { get; set; }
        public string UpdateUser { get; set; }

        #endregion public properties
    }
}
