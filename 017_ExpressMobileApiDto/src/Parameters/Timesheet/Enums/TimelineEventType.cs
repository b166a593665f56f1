/*
 * Clock-in, clock-out, break start and break end, numbered 1 to 4.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum TimelineEventType
    {
        Clockin = 1,
        Clockout = 2,
        BreakStart = 3,
        BreakEnd = 4
    }
}
