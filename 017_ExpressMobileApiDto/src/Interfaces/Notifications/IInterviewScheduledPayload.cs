/*
 * Notification payload that carries a single settable Url.
 */
namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    public interface IInterviewScheduledPayload : IPayload
    {
        string Url { get; set; }
    }
}
