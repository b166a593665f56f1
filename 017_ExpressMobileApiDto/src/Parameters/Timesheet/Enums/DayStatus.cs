/*
 * Day statuses 0 to 8, with Unknown as the zero default; TimeCardDayStatus repeats these values.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum DayStatus
    {
        Unknown = 0,
        Active = 1,
        Submitted = 2,
        Off = 3,
        Scheduled = 4,
        Removed = 5,
        Approved = 6,
        Complete = 7,
        Pending = 8
    }
}
