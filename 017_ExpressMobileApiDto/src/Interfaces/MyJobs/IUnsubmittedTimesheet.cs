/*
 * Identifies a timesheet period by its start, end and Key.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IUnsubmittedTimesheet
    {
        DateTime PeriodStart { get; }
        DateTime PeriodEnd { get; }
        string Key { get; }
    }
}
