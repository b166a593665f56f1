/*
 * Feature toggles, keyed by number; IFeatureSetting pairs one with IsActive.
 */
namespace Express.MobileApi.Dto.Parameters.Settings
{
    public enum FeatureSettingType
    {
        JobSearch= 1,
        JobSearchRefine = 2,
        WatchList = 3,
        MyJobs = 4,
        MyJobsPrevious = 5,
        MyJobsActiveDetail = 6,
        MyJobsActiveSchedule = 7,
        MyJobsActiveLocation = 8,
        Messages = 9,
        Profile = 10,
        ProfileAvailabilityStatus = 11,
        ProfilePayStatements = 12,
        ProfileEmploymentDocumentation = 13,
        ProfileW2Forms = 14,
        /// <summary>
        /// Numbering jumps from 14 to 16; 15 has no name, so a cast from 15 yields an unnamed
        /// value.
        /// </summary>
        AppSharing = 16,
        EnableReauthentication = 17,
        WelcomeScreen = 18,
        EmailLogin = 19,
        EducationDatesEnabled = 20,
        BannerVerification = 21,
        FilterMapSearchResultsByRadius = 22
    }
}
