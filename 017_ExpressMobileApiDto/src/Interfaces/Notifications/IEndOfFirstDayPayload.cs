namespace Express.MobileApi.Dto.Interfaces.Notifications
{
    /// <summary>
    /// Feedback payload sent at the end of the first day on a job.
    /// </summary>
    public interface IEndOfFirstDayPayload : IFeedbackPayload
    {
    }
}
