/*
 * A day's hours split into regular, overtime and double time, with audit fields.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface IExpressDailyTotal
    {
        string Key { get; set; }
        DateTime Day { get; set; }
        decimal Regular { get; set; }
        decimal Overtime { get; set; }
        decimal DoubleTime { get; set; }
        DateTime CreateDate { get; set; }
        string CreateUser { get; set; }
        DateTime? UpdateDate { get; set; }
        string UpdateUser { get; set; }
        /// <summary>
        /// Total is its own settable value, so nothing here keeps it equal to the sum of the three
        /// parts.
        /// </summary>
        decimal Total { get; set; }
    }
}
