/*
 * Timesheet kinds Capture and Clock, with no zero member.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum TimesheetType
    {
        Capture = 1,
        Clock = 2
    }
}
