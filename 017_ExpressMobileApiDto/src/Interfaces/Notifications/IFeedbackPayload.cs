/*
 * Feedback payload; Liked and Rating are nullable, so either may be absent.
 */
namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    public interface IFeedbackPayload : IPayload
    {
        bool? Liked { get; }
        int? Rating { get; }
        string FeedbackMessage { get; }
    }
}
