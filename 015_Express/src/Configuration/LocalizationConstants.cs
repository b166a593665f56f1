/*
 * Keeps the key names inside a nested Keys class, so callers write
 * LocalizationConstants.Keys.Name. Several keys come in pairs: the two ErrorMessage keys for
 * Canadian and US accounts, RemoveJob and RemoveOffice each with a Title and a Description,
 * YouHaveSelectedBoth for jobs and offices, and each office contact key with its Message key.
 */
namespace Express.Configuration
{
    /// <summary>
    /// Keys of the General resources; each value is its key.
    /// </summary>
    public static class LocalizationConstants
    {
        /// <summary>
        /// The nesting is part of every caller's path to a key, so moving a constant out of Keys
        /// changes how all its callers must refer to it.
        /// </summary>
        public static class Keys
        {
            public const string CallToScheduleAnInterview = "CallToScheduleAnInterview";
            public const string CallUs = "CallUs";
            public const string DontRemoveButton = "DontRemoveButton";
            public const string EmailUs = "EmailUs";
            public const string ErrorMessageCanadianAccountApplyingToUS = "ErrorMessageCanadianAccountApplyingToUS";
            public const string ErrorMessageUSAccountApplyingToCanada = "ErrorMessageUSAccountApplyingToCanada";
            public const string ExpressEmployeeInterviewQuestionsText = "ExpressEmployeeInterviewQuestionsText";
            public const string ExpressEmployeeSubscript = "ExpressEmployeeSubscript";
            public const string InterviewDetails = "InterviewDetails";
            public const string InterviewItemsToBring = "InterviewItemsToBring";
            /// <summary>
            /// Loading is also defined, with the same value, in TextResource and TranslationKeys.
            /// All three constants name one resource entry.
            /// </summary>
            public const string Loading = "Loading";
            public const string NoPhoneOrEmailMessage = "NoPhoneOrEmailMessage";
            public const string OfficeEmailAddress = "OfficeEmailAddress";
            public const string OfficeEmailAddressMessage = "OfficeEmailAddressMessage";
            public const string OfficePhoneNumber = "OfficePhoneNumber";
            public const string OfficePhoneNumberMessage = "OfficePhoneNumberMessage";
            /// <summary>
            /// Job and office keys have the same shape, Title and Description, so a dialog can be
            /// built the same way for either kind of item.
            /// </summary>
            public const string RemoveJobDescription = "RemoveJobDescription";
            public const string RemoveJobTitle = "RemoveJobTitle";
            public const string RemoveOfficeDescription = "RemoveOfficeDescription";
            public const string RemoveOfficeTitle = "RemoveOfficeTitle";
            public const string ScheduleInterviewCallOfficeButton = "ScheduleInterviewCallOfficeButton";
            public const string ScheduleInterviewCancelButton = "ScheduleInterviewCancelButton";
            public const string ScheduleInterviewDescription = "ScheduleInterviewDescription";
            public const string ScheduleInterviewTitle = "ScheduleInterviewTitle";
            public const string SetupAnEmailAccount = "SetupAnEmailAccount";
            public const string SetupAnEmailAccountBody = "SetupAnEmailAccountBody";
            public const string WhatToBringToYourInterview = "WhatToBringToYourInterview";
            public const string YesRemoveButton = "YesRemoveButton";
            public const string YouHaveSelectedBothJobs = "YouHaveSelectedBothJobs";
            public const string YouHaveSelectedBothOffices = "YouHaveSelectedBothOffices";
        }
    }
}
