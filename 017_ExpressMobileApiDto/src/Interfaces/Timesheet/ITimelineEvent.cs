/*
 * One timestamped clock-in, clock-out, break-start or break-end event.
 */
using System;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface ITimelineEvent
    {
        DateTime EventTime { get; }
        TimelineEventType EventType { get; }
    }
}
