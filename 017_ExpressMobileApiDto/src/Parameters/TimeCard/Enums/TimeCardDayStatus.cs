/*
 * Day statuses matching DayStatus for 0 to 8, plus NotAssigned at 10; 9 has no name.
 */
namespace Express.MobileApi.Dto.Parameters.TimeCard.Enums
{
    public enum TimeCardDayStatus
    {
        Unknown = 0,
        Active = 1,
        Submitted = 2,
        Off = 3,
        Scheduled = 4,
        Removed = 5,
        Approved = 6,
        Complete = 7,
        Pending = 8,
        NotAssigned = 10
    }
}
