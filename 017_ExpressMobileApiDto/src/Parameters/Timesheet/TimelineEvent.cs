/*
 * One timeline event: its type, its time and a concrete Coordinates object.
 * AddEventToTimelineParams carries one of these and UpdateDayParams a list.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class TimelineEvent : ITimelineEvent
    {
        public Coordinates Coordinates { get; set; }

        public DateTime EventTime { get; set; }

        public TimelineEventType EventType { get; set; }


    }
}
