/*
 * Identifies an unsubmitted timesheet by its key and the start and end of its period.
 */
using System;
using Express.MobileApi.Dto.Interfaces.MyJobs;

namespace Express.Models.MyJobs
{
    public class UnsubmittedTimesheet : IUnsubmittedTimesheet
    {
        public DateTime PeriodStart { get; set; }
        public DateTime PeriodEnd { get; set; }
        public string Key { get; set; }
    }
}
