/*
 * Splits timesheet status into a field side and an office side, each with its own ExpressStatus,
 * date, reason and user.
 */
using System;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;

namespace Express.MobileApi.Dto.Interfaces.Timesheet
{
    public interface ITimesheetStatusDetail
    {
        ExpressStatus FieldStatus { get; set; }
        DateTime FieldStatusDate { get; set; }
        string FieldStatusReason { get; set; }
        string FieldStatusUser { get; set; }
        ExpressStatus OfficeStatus { get; set; }
        DateTime OfficeStatusDate { get; set; }
        string OfficeStatusReason { get; set; }
        string OfficeStatusUser { get; set; }
    }
}
