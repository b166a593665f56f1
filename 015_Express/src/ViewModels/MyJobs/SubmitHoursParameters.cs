/*
 * Defines what MyJobViewModel passes to open SubmitHoursViewModel and what that screen hands back
 * when it closes. The same request code string ties the open call to the close result.
 */
using System;
using Express.Core.Converters;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Plugin.Calendars;
using Serilog;
using System.Linq.Expressions;
using System.Windows.Input;
using Express.Extensions;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Express.Services.Dialog;

namespace Express.ViewModels.MyJobs
{
    public class SubmitHoursParameters
    {
        public static readonly string SubmitHoursRequestCode = "SubmitHoursRequestCode";

        public IWeekSummary WeekSummary { get; set; }
        public ITimeCard TimeCard { get; set; }
        public string KeyForTimecard { get; set; }
        public DateTime BeginningOfWeek { get; set; }
        public int JobCtlNum { get; set; }
        public string JobTitle { get; set; }
        public string Key { get; set; }
        /// <summary>
        /// When true, SubmitHoursViewModel hides the submit button.
        /// </summary>
        public bool ExistActiveDay { get; set; }
        public DateTime? SubmitDate { get; set; }
        /// <summary>
        /// This flag and IsActiveAssignment switch the summary into its editable unsubmitted
        /// layout. They are also forwarded when a day row opens the job screen.
        /// </summary>
        public bool OpenedAsUnsubmitted { get; set; }
        public bool IsActiveAssignment { get; set; }
        public string OfficePhone { get; set; }
    }

    /// <summary>
    /// Cancel returns both flags false, a successful submit returns both true, and a Not Acceptable
    /// response asks only for a refresh.
    /// </summary>
    public class SubmitHoursResult
    {
        public bool ShouldRefresh { get; set; }
        public bool IsTimecardSubmitted { get; set; }
    }
}
