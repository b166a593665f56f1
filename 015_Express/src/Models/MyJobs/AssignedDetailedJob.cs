/*
 * Carries the full details of one assigned job: location, schedule, pay, supervisor and report-to
 * contacts, equipment, rules and content sections. Interface-typed members carry converter
 * attributes so Newtonsoft.Json can create concrete classes for them.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data;
using Newtonsoft.Json;

namespace Express.Models.MyJobs
{
    public class AssignedDetailedJob : IAssignedDetailedJob
    {
        /// <summary>
        /// Deserialized as a concrete Coordinates so the interface-typed property can be filled.
        /// </summary>
        [JsonConverter(typeof(InterfaceTypeConverter<Coordinates>))]
        public ICoordinates Coordinates { get; set; }
        public DateTime AssignmentStart { get; set; }
        /// <summary>
        /// Nullable, so an assignment can come without an end date.
        /// </summary>
        public DateTime? AssignmentEnd { get; set; }
        public IEnumerable<string> RequiredEquipment { get; set; }
        public IEnumerable<string> Rules { get; set; }
        public int ThisShiftDuration { get; set; }
        public string ClientName { get; set; }
        public string JobTitle { get; set; }
        public string LocationAddressLine1 { get; set; }
        public string LocationAddressLine2 { get; set; }
        public string Key { get; set; }
        public string LocationCity { get; set; }
        public string LocationPostCode { get; set; }
        public string LocationState { get; set; }
        public string Notes { get; set; }
        public string OfficePhone { get; set; }
        public string PayRate { get; set; }
        public string ShiftName { get; set; }
        public string SupervisorName { get; set; }
        public string SupervisorTitle { get; set; }
        public bool IsTimeLoggingEnabled { get; set; }
        public int SiteCtlNum { get; set; }
        public int JobCtlNum { get; set; }
        public string ReportToName { get; set; }
        public string ReportToPhone { get; set; }
        public string ReportToTitle { get; set; }

        /// <summary>
        /// Each day entry of the week schedule is created as a DaySchedule holding a weekday with
        /// its shift start and end.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IDaySchedule, DaySchedule>))]
        public IEnumerable<IDaySchedule> WeekSchedule { get; set; }

        /// <summary>
        /// Each entry is created as an AssignmentDetails, which carries a title, an order, an icon
        /// and content; the order value is not applied here.
        /// </summary>
        [JsonConverter(typeof(InterfaceListTypeConverter<IAssignmentDetails, AssignmentDetails>))]
        public IEnumerable<IAssignmentDetails> AssignmentDetails { get; set; }

        public string OvertimePolicy { get; set; }
    }
}
