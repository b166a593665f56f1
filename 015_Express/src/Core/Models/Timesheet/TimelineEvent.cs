/*
 * Single timestamped event on a day's timeline, with optional coordinates.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Timesheet
{
    public class TimelineEvent : ITimelineEvent
    {
        public DateTime EventTime { get; set; }

        public TimelineEventType EventType { get; set; }

        /// <summary>
        /// Json.NET reads the ICoordinates value into the concrete Coordinates class.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }

        public TimelineEvent() { }

        /// <summary>
        /// Stamps the event with DateTime.Now, the local time of the device, not UTC.
        /// </summary>
        public TimelineEvent(TimelineEventType eventType)
        {
            EventTime = DateTime.Now;
            EventType = eventType;
        }
        /// <summary>
        /// Uses the caller's time unchanged, whatever its DateTimeKind.
        /// </summary>
        public TimelineEvent(TimelineEventType eventType, DateTime eventTime)
        {
            EventTime = eventTime;
            EventType = eventType;
        }
    }
}
