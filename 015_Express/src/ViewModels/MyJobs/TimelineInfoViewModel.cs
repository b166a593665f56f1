/*
 * Timeline item that carries only a date text and an info text, with no event model.
 */
namespace Express.ViewModels.MyJobs
{
    public class TimelineInfoViewModel : ITimelineItem
    {
        public string DateText { get; set; }
        public string InfoText { get; set; }
    }
}
