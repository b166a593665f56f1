/*
 * Summarises one assigned job for listing: dates, client, location, pay, shift times, job type and
 * any unsubmitted timesheets. Converter attributes tell Newtonsoft.Json which concrete classes to
 * create for the interface-typed members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.MyJobs
{
    public class AssignedJob : IAssignedJob
    {
        public DateTime AssignmentStart { get; set; }
        public DateTime? AssignmentEnd { get; set; }
        public string ClientName { get; set; }
        public string JobTitle { get; set; }
        public string LocationCity { get; set; }
        public string LocationState { get; set; }
        /// <summary>
        /// Deserialized as a concrete Coordinates so the interface-typed property can be filled.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }
        public string PayRate { get; set; }
        public string ShiftName { get; set; }
        public DateTime? ShiftStart { get; set; }
        public DateTime? ShiftEnd { get; set; }
        public MyJobType Type { get; set; }
        public bool IsTimeLoggingEnabled { get; set; }
		public string Key { get; set; }
		public string OvertimePolicy { get; set; }
        /// <summary>
        /// Each entry is created as an UnsubmittedTimesheet, holding a period start, a period end
        /// and a key.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IUnsubmittedTimesheet, UnsubmittedTimesheet>))]
        public IEnumerable<IUnsubmittedTimesheet> UnsubmittedTimesheets { get; set; }
        /// <summary>
        /// False when the collection is null as well as when it is empty, so callers need no null
        /// check of their own.
        /// </summary>
        public bool HasUnsubmittedTimesheets => UnsubmittedTimesheets != null && UnsubmittedTimesheets.Any();
        public string OfficePhone { get; set; }
    }
}
