namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// An entry of the day timeline: an event or an info line.
    /// </summary>
    public interface ITimelineItem
    {
    }
}
