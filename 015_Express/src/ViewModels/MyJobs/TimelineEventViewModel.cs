/*
 * Timeline entry for a time-card event. The parameterless constructor gives a gray dot and empty
 * texts. The clock constructor sets a purple dot and a clock-in or clock-out title and time. The
 * break constructor sets a gray dot, a numbered break title and either a time range or a start
 * time.
 */
using Express.Configuration;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using MvvmCross.ViewModels;
using Express.Resources;
using Splat;

// ReSharper disable once CheckNamespace
namespace Express.ViewModels.MyJobs
{
    public class TimelineEventViewModel : MvxNotifyPropertyChanged, ITimelineItem
    {
        public string Title { get; set; } 
        public string Time { get; set; }
        public SplatColor DotColor { get; set; }
        public bool IsBreakEvent { get; set; }
        public bool IsClockOut { get; set; }
        public ITimeCardEvent Model { get; private set; }

        public TimelineEventViewModel()
        {
            DotColor = ExpressColor.TimeCardGray();
        }

        public TimelineEventViewModel(ITimeCardEvent clockEvent, bool isClockOut)
        {
            Model = clockEvent;
            DotColor = ExpressColor.TimeCardPurple();
            IsClockOut = isClockOut;

            // With isClockOut true, clockEvent.EndTime must have a value, because reading Value on
            // an empty nullable throws InvalidOperationException.
            if (IsClockOut)
            {
                Title = General.ClockOut;
                Time = TimeHelpers.DefaultTimeFormat(clockEvent.EndTime.Value);
            }
            else
            {
                Title = General.ClockIn;
                Time = TimeHelpers.DefaultTimeFormat(clockEvent.StartTime);
            }
        }

        /// <summary>
        /// This overload is chosen over the clock one by its int second argument.
        /// </summary>
        public TimelineEventViewModel(ITimeCardEvent unpaidEvent, int breakNumber)
        {
            Model = unpaidEvent;
            DotColor = ExpressColor.TimeCardGray();
            // For breakNumber 2 the title is the localized break text followed by " 2".
            Title = string.Format("{0} {1}", General.Break, breakNumber);
            // A break that has no end time yet shows only its start time instead of a range.
            Time = unpaidEvent.EndTime.HasValue 
                ? TimeHelpers.DefaultTimelineBreakTimeFormat(unpaidEvent.StartTime, unpaidEvent.EndTime.Value)
                : TimeHelpers.DefaultTimeFormat(unpaidEvent.StartTime);
            IsBreakEvent = true;
        }
    }
}
