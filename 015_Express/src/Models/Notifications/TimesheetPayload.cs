/*
 * Notification payload that carries a timesheet key and the start date of its week.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Models.Notifications
{
    public class TimesheetPayload : ITimesheetPayload
    {
        public string Key { get; set; }
        public DateTime BeginningOfWeek { get; set; }
    }
}
