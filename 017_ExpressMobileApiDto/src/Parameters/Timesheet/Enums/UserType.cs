/*
 * Kinds of user, 1 to 5, as held by ITimesheet.UserType.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum UserType
    {
        Workforce = 1,
        Client = 2,
        Office = 3,
        System = 4,
        TimeClockKiosk = 5
    }
}
