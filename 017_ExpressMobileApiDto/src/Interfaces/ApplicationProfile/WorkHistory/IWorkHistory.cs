/*
 * Read-only work history entry, except that Id and CompanyStateText also have setters. Dates, pay
 * and time fields are free strings with no format enforced here. WorkHistoryParamsBase implements
 * this interface with a setter on every member.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory
{
    public interface IWorkHistory
    {
        int Id { get; set; }
        string CompanyName { get;}
        string CompanyCity { get; }
        /// <summary>
        /// Obsolete, as is CompanyState; CompanyStateText carries the state as plain text.
        /// </summary>
        [Obsolete] ICountry CompanyCountry { get; }
        string CompanyStateText { get; set; }
        [Obsolete] IState CompanyState { get; }
        string CompanyPhone { get; }
        string CompanyProductsServices { get; }
        string FromDate { get; }
        string ToDate { get; }
        string StartingJobTitle { get; }
        string EndingJobTitle { get; }
        string StartingJobPay { get; }
        string EndingJobPay { get; }
        string TimeInLastPosition { get; }
        string Duties { get; }
        string ReasonForLeaving { get; }
        string SupervisorName { get; }
        string SupervisorTitle { get; }     
        bool ContactAllowance { get; }
    }
}
