/*
 * Describes one assigned job in full: client, location and address, supervisor and report-to
 * contacts, pay, notes, required equipment, a weekly schedule and detail sections. It shares Key,
 * ClientName, JobTitle, PayRate, ShiftName, OvertimePolicy and OfficePhone with the shorter
 * IAssignedJob. WeekSchedule is built from IDaySchedule items and AssignmentDetails from
 * IAssignmentDetails items.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IAssignedDetailedJob
    {
        string ClientName { get; }
        string JobTitle { get; }
        string OfficePhone { get; }
        string ShiftName { get; }
        string SupervisorName { get; }
        string SupervisorTitle { get; }
        string Key { get; }
        string LocationCity { get; }
        string LocationState { get; }
        string LocationPostCode { get; }
        string LocationAddressLine1 { get; }
        string LocationAddressLine2 { get; }
        int SiteCtlNum { get; }
        int JobCtlNum { get; }
        ICoordinates Coordinates { get; }
        string PayRate { get; }
        string ReportToName { get; }
        string ReportToPhone { get; }
        string ReportToTitle { get; }
        DateTime AssignmentStart { get; }
        /// <summary>
        /// Nullable, unlike AssignmentStart, so callers must handle an assignment with no end
        /// value.
        /// </summary>
        DateTime? AssignmentEnd { get; }
        string Notes { get; }
        int ThisShiftDuration { get; }
        IEnumerable<string> RequiredEquipment { get; }
        bool IsTimeLoggingEnabled { get; }
        IEnumerable<IDaySchedule> WeekSchedule { get; }
        IEnumerable<IAssignmentDetails> AssignmentDetails { get; }
        string OvertimePolicy { get; }
    }
}
