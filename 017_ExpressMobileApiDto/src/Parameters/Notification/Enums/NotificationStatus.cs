  /*
   * Notification states New, Viewed and Submitted, starting at one.
   */
  namespace Express.MobileApi.Dto.Parameters.Notification.Enums
  {
    public enum NotificationStatus
    {
      New = 1,
      Viewed = 2,
      Submitted = 3
    }
  }
