/*
 * Feedback payload after a first work day, with every field optional.
 */
using Express.MobileApi.Dto.Interfaces.Notifications;

namespace Express.Models.Notifications
{
    public class EndOfFirstDayPayload : IEndOfFirstDayPayload
    {
        /// <summary>
        /// Nullable, so an unanswered question differs from false or zero.
        /// </summary>
        public bool? Liked { get; set; }

        public int? Rating { get; set; }

        public string FeedbackMessage { get; set; }
    }
}
