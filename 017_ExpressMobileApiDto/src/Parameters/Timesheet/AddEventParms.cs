/*
 * Plain data for one event to add, carried in the AddedEvents list of UpdatedTimesheetParams.
 */
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class AddEventParms
    {
        public TimelineEventType EventType { get; set; }

        public DateTime ShiftStart { get; set; }

        public DateTime EventTime { get; set; }

    }
}
