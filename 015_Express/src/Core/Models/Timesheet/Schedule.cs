/*
 * Schedule for a client and job title, with optional previous and next schedule dates and a list
 * of day details.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Core.Models.Timesheet
{
    public class Schedule : ISchedule
    {
        public string ClientName { get; set; }

        public string JobTitle { get; set; }

        public DateTime? PreviousScheduleEndDate { get; set; }

        public DateTime? NextScheduleStartDate { get; set; }

        /// <summary>
        /// The converter reads each JSON element of the IDayDetails sequence as the concrete
        /// DayDetails class.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IDayDetails, DayDetails>))]
        public IEnumerable<IDayDetails> DayDetails { get; set; }
    }
}
