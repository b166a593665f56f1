/*
 * One day of a timesheet schedule: a status, an optional submit date, shift bounds, and the worked
 * time split into whole Hours and Minutes. It also holds the day's timeline events.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Timesheet
{
    public class DayDetails : IDayDetails
    {
        public string Key { get; set; }

        public DayStatus Status { get; set; }

        public DateTime? SubmitDate { get; set; }

        public DateTime ShiftStart { get; set; }

        public DateTime ShiftEnd { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }

        /// <summary>
        /// The converter reads each JSON element of the ITimelineEvent sequence as a concrete
        /// TimelineEvent, because the interface cannot be instantiated directly.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<ITimelineEvent, TimelineEvent>))]
        public IEnumerable<ITimelineEvent> TimelineEvents { get; set; }

        public DayDetails()
        {
        }
    }
}
