/*
 * Capture kinds Paid, Unpaid, Punch and PunchEdit, numbered 1 to 4.
 */
namespace Express.MobileApi.Dto.Parameters.Timesheet.Enums
{
    public enum CaptureType
    {
        Paid = 1,
        Unpaid = 2,
        Punch = 3,
        PunchEdit = 4
    }
}
