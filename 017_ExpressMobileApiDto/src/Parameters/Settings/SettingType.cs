/*
 * Keys for ISetting values, numbered 1 to 49 without gaps. Each value travels as a string, so
 * numeric and time keys such as MaxDailyAppliesForOffice or MaintenanceStartTime arrive as text.
 */
namespace Express.MobileApi.Dto.Parameters.Settings
{
  public enum SettingType
  {
    PasswordResetUrl = 1,
    NameOfEnvironment = 2,
    PushNotificationsSenderId = 3,
    SocialAuthority = 4,
    SocialClientId = 5,
    SocialClientSecret = 6,
    GeoLocationKey = 7,
    GoogleAnalyticsTrackingId = 8,
    JobLinkBaseUrl = 9,
    AppStoreApplicationUrl = 10,
    AppLink = 11,
    CurrentVersion = 12,
    MinimalVersion = 13,
    MinimalIdleTimeInterval = 14,
    WelcomeScreenMessage = 15,
    WelcomeScreenTitle = 16,
    WelcomeScreenMaxAppearCount = 17,
    MaxDailyAppliesForOffice = 18,
    /// <summary>
    /// Maintenance and pre-maintenance each have start time, end time, title and message keys.
    /// </summary>
    MaintenanceStartTime = 19,
    MaintenanceEndTime = 20,
    MaintenanceScreenTitle = 21,
    MaintenanceScreenMessage = 22,
    AutomatedReportingOfSystemError = 23,
    PreMaintenanceScreenTitle = 24,
    PreMaintenanceScreenMessage = 25,
    PreMaintenanceStartTime = 26,
    PreMaintenanceEndTime = 27,
    FirebaseAnalyticsTrackingId = 28,
    FirebaseGcmSenderId = 29,
    FirebaseProjectId = 30,
    FirebaseStorageBucket = 31,
    FirebaseGoogleAppId = 32,
    FirebaseDatabaseUrl = 33,
    /// <summary>
    /// Sweepstake keys follow ISweepstake's Icon, Title, Teaser, MessageBody, Url and interval,
    /// plus start and end dates.
    /// </summary>
    SweepstakeIcon = 34,
    SweepstakeTitle = 35,
    SweepstakeTeaser = 36,
    SweepstakeMessageBody = 37,
    SweepstakeUrl = 38,
    SweepstakeStartDate = 39,
    SweepstakeEndDate = 40,
    SweepstakeInterval = 41,
    /// <summary>
    /// Suffixes such as _Professional or _EN split one kind of link across variants.
    /// </summary>
    WorkAttireUrl_Professional = 42,
    WorkAttireUrl_BusinessCasual = 43,
    WorkAttireUrl_BlueCollar = 44,
    WorkAttireUrl_Casual = 45,
    TimeEntryInstructions_PDF_EN = 46,
    TimeEntryInstructions_PDF_ES = 47,
    TimeEntryInstructions_Video_EN = 48,
    TimeEntryInstructions_Video_ES = 49,
  }
}
