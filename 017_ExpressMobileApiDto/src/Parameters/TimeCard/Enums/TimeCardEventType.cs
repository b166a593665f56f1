/*
 * Paid or unpaid event, with the same numbers as CaptureType's first two members.
 */
namespace Express.MobileApi.Dto.Parameters.TimeCard.Enums
{
    public enum TimeCardEventType
    {
        Paid = 1,
        Unpaid = 2
    }
}
