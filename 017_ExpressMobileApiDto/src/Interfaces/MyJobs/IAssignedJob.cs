/*
 * Summarizes an assigned job, classified by MyJobType and identified by Key; IAssignedDetailedJob
 * holds the fuller record. UnsubmittedTimesheets lists pending periods, with
 * HasUnsubmittedTimesheets exposed as its own flag.
 */
using System;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.MyJobs.Enums;

namespace Express.MobileApi.Dto.Interfaces.MyJobs
{
    public interface IAssignedJob
    {
        DateTime AssignmentStart { get; }
        DateTime? AssignmentEnd { get; }
        string ClientName { get; }
        string JobTitle { get; }
        string LocationCity { get; }
        string LocationState { get; }
        ICoordinates Coordinates { get; }
        string PayRate { get; }
        string ShiftName { get; }
        /// <summary>
        /// ShiftStart and ShiftEnd are nullable here, unlike the shift times in IDaySchedule.
        /// </summary>
        DateTime? ShiftStart { get; }
        DateTime? ShiftEnd { get; }
        MyJobType Type { get; }
        bool IsTimeLoggingEnabled { get; }
        string Key { get; }
        string OvertimePolicy { get; }
        IEnumerable<IUnsubmittedTimesheet> UnsubmittedTimesheets { get; }
        bool HasUnsubmittedTimesheets { get; }
        string OfficePhone { get; }
    }
}
