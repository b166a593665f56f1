/*
 * Numbers every notification kind from General at 0 to ApplicationWithdrawn at 42 with no gaps;
 * INotificationWithPayload.Type holds one of these. Since General is 0, an unset Type reads as
 * General.
 */
namespace Express.MobileApi.Dto.Parameters.Notification.Enums
{
  public enum NotificationType
  {
    General = 0,
    Welcome = 1,
    ApplyForJob = 2,
    IncompleteDetails = 3,
    JobIsFilled = 4,
    AppliedNotContacted = 5,
    UserAssigned = 6,
    DayBeforeNewJob = 7,
    HourBeforeJobStart = 8,
    EndOfFirstDay = 9,
    TimeSheetReminder = 10,
    TimeSheetLateReminder = 11,
    TimeSheetSubmitted = 12,
    Pay = 13,
    Birthday = 14,
    InterviewScheduled = 15,
    InterviewInvite = 16,
    OnBoardingVideo = 17,
    ReviewProfile = 18,
    BenchmarkPerformance = 19,
    CheckForUpdatesOnProfile = 20,
    ContinuousShift = 21,
    DenyTimeEntry = 22,
    EmployeeOfMonth = 23,
    FeedbackInterview = 24,
    JobRecommendation = 25,
    JobUpdate = 26,
    MobileappUpdate = 27,
    RescheduleInterview = 28,
    ScheduleShift = 29,
    Shift = 30,
    TimecardDueCritical = 31,
    Timecardback = 32,
    Timecarddueblocked = 33,
    UpcomingShift = 34,
    JobOfferOneDayLeft = 35,
    JobOfferNewCount = 36,
    TimesheetDecision = 37,
    WorkDayReject = 38,
    WorkDayDelete = 39,
    MessageReceived = 40,
    SubscriptionChargeFailure = 41,
    /// <summary>
    /// A new kind takes the next number after 42; changing an existing number changes what that
    /// integer means to any code comparing raw values.
    /// </summary>
    ApplicationWithdrawn = 42
  }
}
