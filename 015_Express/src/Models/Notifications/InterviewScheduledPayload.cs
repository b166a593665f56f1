/*
 * Notification payload that carries a single link for a scheduled interview.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Models.Notifications
{
    public class InterviewScheduledPayload : IInterviewScheduledPayload
    {
        public string Url { get; set; }
    }
}
