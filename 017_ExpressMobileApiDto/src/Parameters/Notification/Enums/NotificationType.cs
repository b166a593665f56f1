namespace Express.MobileApi.Dto.Parameters.Notification.Enums
{
  /// <summary>
  /// Type values are sent as numbers, so existing values must not be renumbered.
  /// </summary>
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
  }
}
