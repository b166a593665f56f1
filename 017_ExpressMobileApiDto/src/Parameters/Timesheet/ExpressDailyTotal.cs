/*
 * Per-day hours split into regular, overtime and double time, plus a Total and audit fields.
 * TimesheetDocument lists these in DailyTotals. No code here keeps Total equal to the sum of the
 * parts.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class ExpressDailyTotal : IExpressDailyTotal
    {
        public string Key { get; set; }
        public DateTime Day { get; set; }
        public decimal Regular { get; set; }
        public decimal Overtime { get; set; }
        public decimal DoubleTime { get; set; }
        public DateTime CreateDate { get; set; }
        public string CreateUser { get; set; }
        public DateTime? UpdateDate { get; set; }
        public string UpdateUser { get; set; }
        public decimal Total { get; set; }
    }
}
