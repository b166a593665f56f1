/*
 * Enumerations naming analytics categories, permission types and their outcomes, application
 * lifecycle actions, and user-flow actions such as sign-in, job and office search, saving,
 * sharing, applying and sweepstake prompts.
 */
namespace Express.Configuration.AnalyticsConstants
{
    public enum Category
    {
        General,
        Crashes,
        Errors,
        UserInteraction,
        RunTime,
        ApplicationFlow,
        UserFlow,
        Permission
    }

    public enum PermissionResult
    {
        Granted,
        NotGranted
    }

    public enum PermissionType
    {
        Location,
        Notifications
    }

    public enum RunTimeAction
    {
        ApplicationLaunched,
        ApplicationDidEnterBackground,
        ApplicationDidEnterForeground,
        ApplicationWillTerminate
    }

    /// <summary>
    /// No member has an explicit value, so each takes its position: LoginComplete is 0 and
    /// SkillsAddedDuringOfficeApply is 33. Inserting or reordering a member shifts every later
    /// number, which matters wherever the numeric value is stored or compared.
    /// </summary>
    public enum UserFlowAction
    {
        LoginComplete,
        LoginCancelled,
        Logout,
        AccountCreated,
        ExecutedJobSearch,
        SavedJob,
        AccountCreation,
        SavedOffice,
        RemovedJob,
        RemovedOffice,
        SharedJob,
        SharedOffice,
        JobApply,
        JobMarkerCheck,
        MovedMap,
        RevealedJobListing,
        OfficeMarkerCheck,
        TimecardSubmitted,
        SweepstakeEnterNowPopup,
        SweepstakeMaybeLaterPopup,
        SweepstakeDontShowPopup,
        SweepstakeClosePopup,
        SweepstakeEnterNowProfile,
        SweepstakeCancelProfile,
        SweepstakeCloseProfile,
        SweepstakeSpecialOffers,
        OfficeApply,
        ExecutedOfficeSearch,
        OfficeSelectedFromListings,
        OfficeSelectedFromWatchlist,
        OfficeApplyNowSelected,
        UserLoggedInDuringOfficeApply,
        UserSignedUpDuringOfficeApply,
        SkillsAddedDuringOfficeApply
    }
}
