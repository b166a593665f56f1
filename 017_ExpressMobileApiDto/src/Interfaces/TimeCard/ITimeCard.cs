/*
 * Groups a time card's days with carry-over hours, the backing ITimesheet document, and nullable
 * earliest and last possible dates. Every member is settable.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet;

namespace Express.MobileApi.Dto.Interfaces.TimeCard
{
    public interface ITimeCard
    {
        string Key { get; set; }
        decimal CarryOverHours { get; set; }
        IList<ITimeCardDay> Days { get; set; }
        ITimesheet TimesheetDocument { get; set; }
        DateTime? EarliestPossible { get; set; }
        DateTime? LastPossible { get; set; }
    }
}
