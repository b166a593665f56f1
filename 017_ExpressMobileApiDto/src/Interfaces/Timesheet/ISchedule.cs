/*
 * A client and job title with the day-by-day IDayDetails for that schedule.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface ISchedule
    {
        string ClientName { get; }
        string JobTitle { get; }
        IEnumerable<IDayDetails> DayDetails { get; }
    }
}
