/*
 * Each constant's value is the same text as its name, including the long ones, so a value must be
 * changed together with its resource entry. Some keys come in variants that differ only by a
 * suffix, and the caller picks which one to show.
 */
namespace Express.Configuration
{
    /// <summary>
    /// Keys of the General resources used by the timesheet screens; each value is its key.
    /// </summary>
    public static class TranslationKeys
    {
        public const string AnyHoursWorkedAfterMidnightSundayWillBePaidInTheFollowingPayPeriod = "AnyHoursWorkedAfterMidnightSundayWillBePaidInTheFollowingPayPeriod";
        public const string Approved = "Approved";
        /// <summary>
        /// Cancel and Loading repeat keys defined in TextResource and elsewhere. The duplicates
        /// share one resource entry.
        /// </summary>
        public const string Cancel = "Cancel";
        public const string CannotSubmitTimesheet = "CannotSubmitTimesheet";
        public const string ClockedInIncomplete = "ClockedInIncomplete";
        public const string Date = "Date";
        public const string DateWorked = "DateWorked";
        public const string FailedToSubmitTimeCard = "FailedToSubmitTimeCard";
        public const string HoursWorked = "HoursWorked";
        public const string Loading = "Loading";
        public const string NoLoggedTime = "NoLoggedTime";
        public const string Removed = "Removed";
        public const string RequestFailed = "RequestFailed";
        public const string SubmitTimecard = "SubmitTimecard";
        public const string Submitted = "Submitted";
        /// <summary>
        /// The two TimeCardWasSubmitted keys differ only by the OfficePhoneAvailable and
        /// OfficePhoneNotAvailable endings. Each names its own resource entry.
        /// </summary>
        public const string TimeCardWasSubmittedOfficePhoneAvailable = "TimeCardWasSubmittedOfficePhoneAvailable";
        public const string TimeCardWasSubmittedOfficePhoneNotAvailable = "TimeCardWasSubmittedOfficePhoneNotAvailable";
        public const string Total = "Total";
        public const string UnableToUpdateTimecard = "UnableToUpdateTimecard";
        public const string Unsubmitted = "Unsubmitted";
    }
}
