/*
 * Status split into field and office sides, each with its own status, date, reason and user. It
 * sits in TimesheetDocument.StatusDetail next to the overall Status. Both dates are non-nullable,
 * so an unset one is DateTime.MinValue.
 */
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Timesheet.Enums;
using System;

namespace Express.MobileApi.Dto.Parameters.Timesheet
{
    public class TimesheetStatusDetail : ITimesheetStatusDetail
    {
        public ExpressStatus FieldStatus { get; set; }

        public DateTime FieldStatusDate { get; set; }

        public string FieldStatusReason { get; set; }

        public string FieldStatusUser { get; set; }

        public ExpressStatus OfficeStatus { get; set; }

        public DateTime OfficeStatusDate { get; set; }

        public string OfficeStatusReason { get; set; }

        public string OfficeStatusUser { get; set; }
    }
}
