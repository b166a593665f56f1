/*
 * Timesheet payload carrying a Key and the week's beginning date.
 */
using System;

namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    public interface ITimesheetPayload : IPayload
    {
        string Key { get; set; }

        DateTime BeginningOfWeek { get; set; }
    }
}
