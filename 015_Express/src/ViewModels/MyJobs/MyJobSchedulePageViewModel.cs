/*
 * A view model for one day of a job's time card: it turns `Day` and `JobDetails` into labels,
 * colours, visibility and enabled flags, elapsed payable time and a list of timeline entries,
 * mostly by asking `TimeCardDayHelper` about the day. `Day`, `JobDetails`, the other settable
 * inputs and every command are assigned from outside this class, and must be set before anything
 * binds, since most getters dereference them and several read `Day.ShiftStart.Value`. Nearly all
 * properties are computed on every read and hold no state. `UpdateTime` tells bindings to re-read
 * `Hours` and `Minutes`, `UpdateCardProperties` tells them to re-read everything, and
 * `OnActivated` runs both in that order. The one stored flag, `TapEditHoursTextVisible`, is
 * rewritten as a side effect each time the elapsed time is computed.
 */
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Splat;
using System;
using System.Windows.Input;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using System.Linq;
using System.Collections.Generic;
using Serilog;
using MvvmCross.Navigation;

namespace Express.ViewModels.MyJobs
{
    public class MyJobSchedulePageViewModel : BaseViewModel
    {
        public string HoursLabelText => GetTranslation("Hours");

        public string MinutesLabelText => GetTranslation("Minutes");

        public string ClockInText => GetTranslation("ClockIn");

        public string ClockOutText => GetTranslation("ClockOut");

        public string StartBreakButtonTitle => GetTranslation("StartBreak");

        public string BreakText => GetTranslation("Break");

        public string EndBreakButtonTitle => GetTranslation("EndBreak");

        public string EditHoursButtonTitle => GetTranslation("EditHours");

        public string TapEditHoursToUpdateShiftTitle => GetTranslation("TapEditHoursToUpdateShift");

        public string ScheduleDetailsTitle => GetTranslation("SeeScheduleDetails");

        /// <summary>
        /// Backing field for `TapEditHoursTextVisible`; `GetTimeElapsed` resets it to false and may
        /// set it again on every read of `Hours` or `Minutes`.
        /// </summary>
        private bool _tapEditHoursTextVisible;

        public ITimeCardDay Day { get; set; }

        public IAssignedDetailedJob JobDetails { get; set; }

        public DateTime? TimeCardSubmitDate { get; set; }

        public bool NextDayHasClockIn { get; set; }

        public bool ShowScheduleDetailsButton { get; set; }

        public bool IsTimeLoggingEnabled => JobDetails.IsTimeLoggingEnabled;

        public bool IsWithinAssignedJobDates => TimeCardDayHelper.IsWithinAssignedJobDates(Day, JobDetails);

        public bool IsScheduled => TimeCardDayHelper.IsScheduled(Day, JobDetails);

        public TimeCardDayStatus CurrentStatus => TimeCardDayHelper.GetAssignedStatus(Day, JobDetails);

        /// <summary>
        /// Returns an empty label when the day has no shift start, rather than throwing.
        /// </summary>
        public string CurrentDateLabelText => Day.ShiftStart != null ? TimeHelpers.TimeCardSummaryDateFormat(Day.ShiftStart.Value) : string.Empty;

        public string CurrentShiftLabelText => IsScheduled ? TimeHelpers.DefaultTimeFormat(Day.ShiftStart) + " - " + TimeHelpers.DefaultTimeFormat(Day.ShiftEnd) : string.Empty;

        /// <summary>
        /// With an assignment end, moving forward is allowed only while the end of the week
        /// containing that end date is later than this day's date. Without an end date it is always
        /// allowed. Like `CanGoToPreviousDay`, it throws if `Day.ShiftStart` is null.
        /// </summary>
        public bool CanGoToNextDay
        {
            get
            {
                if (JobDetails.AssignmentEnd.HasValue)
                    return TimeHelpers.EndOfTheWeek(JobDetails.AssignmentEnd.Value) > Day.ShiftStart.Value.Date;

                return true;
            }
        }

        /// <summary>
        /// The lower bound is the Monday of the week holding the assignment start, so earlier days
        /// of that first week can still be reached.
        /// </summary>
        public bool CanGoToPreviousDay => TimeHelpers.BeginningOfWeek(JobDetails.AssignmentStart, DayOfWeek.Monday) < Day.ShiftStart.Value.Date;

        public SplatColor TimerColor
        {
            get
            {
                // Only a `Scheduled` day gets the gray timer; every other status shows black
                // digits.
                if (CurrentStatus != TimeCardDayStatus.Scheduled)
                    return SplatColor.FromKnownColor(KnownColor.Black);

                return ExpressColor.TimeCardGray();
            }
        }

        /// <summary>
        /// Uses `TotalHours` cast to int, so the value does not wrap at 24: a span of 26h30m shows
        /// "26" here and "30" in `Minutes`.
        /// </summary>
        public string Hours => ((int)GetTimeElapsed().TotalHours).ToString("00");

        public string Minutes => GetTimeElapsed().Minutes.ToString("00");

        /// <summary>
        /// Rebuilt from `Day.Events` on every read, so the returned list is never the same instance
        /// twice.
        /// </summary>
        public IList<ITimelineItem> TimelineEvents => GetTimelineEventViewModels();

        /// <summary>
        /// Hidden only when the day has no events at all and is already `Submitted` or `Approved`.
        /// </summary>
        public bool HideTimeline => !Day.Events.Any() && (Day.Status == TimeCardDayStatus.Submitted || Day.Status == TimeCardDayStatus.Approved);

        /// <summary>
        /// Clock-in is offered only for an editable day that has no clock-in, whose shift is today
        /// or later, and that does not show the edit button.
        /// </summary>
        public bool ShowClockIn => !TimeCardDayHelper.IsReadOnly(Day) && !TimeCardDayHelper.HasClockIn(Day) && Day.ShiftStart != null && Day.ShiftStart.Value.Date >= DateTime.Today.Date && !ShowEditButton;

        public bool CanClockIn => TimeCardDayHelper.CanClockIn(Day, JobDetails);

        public bool ShowWorkingActions => (TimeCardDayHelper.IsWorking(Day) || TimeCardDayHelper.IsOnBreak(Day)) && Day.ShiftStart != null && IsTimeLoggingEnabled && !ShowEditButton;

        public bool CanStartBreak => TimeCardDayHelper.IsWorking(Day) && IsTimeLoggingEnabled;

        public bool CanEndBreak => TimeCardDayHelper.IsOnBreak(Day) && IsTimeLoggingEnabled;

        public bool CanClockOut => TimeCardDayHelper.IsWorking(Day) && IsTimeLoggingEnabled;

        public bool ShowEditButton => AllConditonsFullFilledToEnableEdititng();

        /// <summary>
        /// A submitted day, or one outside the assignment dates, can never be edited. Otherwise any
        /// one of four conditions is enough: a past day with no clock-in, a past day whose clock-in
        /// is 24 hours old, a following day that already has a clock-in, or a `Complete` status.
        /// The `Complete` check does not look at the date. Example: yesterday's shift with no
        /// clock-in gives `isAnActivePast` true, so the edit button shows.
        /// </summary>
        private bool AllConditonsFullFilledToEnableEdititng()
        {
            bool isDayInPast = Day.ShiftStart != null && Day.ShiftStart.Value.Date < DateTime.Today.Date;

            bool isAnActivePast = isDayInPast && !TimeCardDayHelper.HasClockIn(Day);

            bool isPastADayWithTwentyFourHoursFromClockInElapsed = isDayInPast && TimeCardDayHelper.TwentyFourHoursFromClockInElapsed(Day);

            bool isDaySubmmitted = TimeCardDayHelper.HasSubmitted(Day);

            bool isCompletedPastDay = CurrentStatus == TimeCardDayStatus.Complete;

            if (isDaySubmmitted)
                return false;

            if (!IsWithinAssignedJobDates)
                return false;

            return isAnActivePast
                        || isPastADayWithTwentyFourHoursFromClockInElapsed
                        || NextDayHasClockIn
                        || isCompletedPastDay;
        }

        /// <summary>
        /// Stricter than `ShowEditButton`: editing also needs time logging and a day that is not
        /// read-only.
        /// </summary>
        public bool CanEditHours => IsTimeLoggingEnabled && !TimeCardDayHelper.IsReadOnly(Day) && ShowEditButton;

        public string InformationText => GetInformationText();

        /// <summary>
        /// Hidden when time logging is off, or when the day lies within the assignment dates and is
        /// `Submitted`.
        /// </summary>
        public bool InformationTextVisible => IsTimeLoggingEnabled && !(IsWithinAssignedJobDates && CurrentStatus == TimeCardDayStatus.Submitted);

        /// <summary>
        /// If `Events` is null, the lifted comparison yields null, which is read as false.
        /// </summary>
        public bool TimelineEventsContainMoreEvents => Day.Events?.Count() > 1;

        public bool TapEditHoursTextVisible
        {
            get => _tapEditHoursTextVisible;
            set => SetProperty(ref _tapEditHoursTextVisible, value);
        }
    
        // Commands
        public ICommand PreviousDayCommand { get; set; }

        public ICommand NextDayCommand { get; set; }

        public ICommand ClockInCommand { get; set; }

        public ICommand StartBreakCommand { get; set; }

        public ICommand EndBreakCommand { get; set; }

        public ICommand ClockOutCommand { get; set; }

        public ICommand EditHoursCommand { get; set; }

        public ICommand ScheduleDetailsCommand { get; set; }

        public MyJobSchedulePageViewModel(IDataContext dataContext, ILogger logger,
                                 IAnalyticsService tracker,
                                 IParameterService parameterService, ISettingsService settingsService,
                                 IProcessHUDService processHUDService, IMvxNavigationService navigationService) :
                                 base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
        }

        /// <summary>
        /// Raising these two makes bindings recompute elapsed time, and any open event is measured
        /// against the current `DateTime.Now`.
        /// </summary>
        public void UpdateTime()
        {
            RaisePropertyChanged(() => Hours);
            RaisePropertyChanged(() => Minutes);
        }

        public void UpdateCardProperties()
        {
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// All properties are refreshed first, then the time digits.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            UpdateCardProperties();

            UpdateTime();
        }

        /// <summary>
        /// The first `Paid` event counts as the clock-in. Without one, a submitted or approved day
        /// gets an empty list and any other day gets one placeholder entry. Otherwise the list is:
        /// the clock-in entry, breaks ordered by start time and numbered from 1, and a clock-out
        /// entry if the paid event has ended.
        /// </summary>
        private List<ITimelineItem> GetTimelineEventViewModels()
        {
            var clockInEvent = Day.Events.FirstOrDefault(e => e.EventType == TimeCardEventType.Paid);
            if (clockInEvent == null)
            {
                if (Day.Status == TimeCardDayStatus.Submitted || Day.Status == TimeCardDayStatus.Approved)
                    return new List<ITimelineItem>();
                else
                    return new List<ITimelineItem> { new TimelineEventViewModel() };
            }

            var timelineEvents = new List<ITimelineItem> { new TimelineEventViewModel(clockInEvent, false) };
            var breakEvents = Day.Events.Where(e => e.EventType == TimeCardEventType.Unpaid).OrderBy(e => e.StartTime);
            // `breakEvents` is a deferred query, so `Count()` and `ElementAt` re-run the filter
            // and sort on each pass; the numbering still follows start-time order.
            for (int i = 0; i < breakEvents.Count(); i++)
            {
                timelineEvents.Add(new TimelineEventViewModel(breakEvents.ElementAt(i), i + 1));
            }
            if (clockInEvent.EndTime != null)
            {
                timelineEvents.Add(new TimelineEventViewModel(clockInEvent, true));
            }

            var tomorrowStartTime = TimeHelpers.Tomorrow(Day.ShiftStart.Value.Date);
            // Finds the first entry that falls after the start of the next day, marking where the
            // shift crosses midnight.
            var lastActiveEvent = timelineEvents.OfType<TimelineEventViewModel>()
                                                .FirstOrDefault(e => IsEventAfterDateTime(e, tomorrowStartTime));
            if (lastActiveEvent != null)
            {
                var hoursCarriedOverToNextWeek = new TimelineInfoViewModel
                {
                    DateText = TimeHelpers.DefaultDateFormat(Day.ShiftStart.Value.Date.AddDays(1))
                };

                // `InfoText` is filled only for a Sunday shift with positive carry-over hours; on
                // other days the marker carries just the next day's date.
                if (Day.ShiftStart.Value.DayOfWeek == DayOfWeek.Sunday)
                    hoursCarriedOverToNextWeek.InfoText = Day.NextWeekCarryOverHours > 0 ? string.Format(GetTranslation("HoursCarriedOverToNextPayPeriod"), Day.NextWeekCarryOverHours) : string.Empty;

                var timelineIndex = timelineEvents.IndexOf(lastActiveEvent);
                // Inserting at the found index puts the marker just before the first entry that
                // belongs to the next day.
                timelineEvents.Insert(timelineIndex, hoursCarriedOverToNextWeek);
            }

            return timelineEvents;
        }

        /// <summary>
        /// Returns zero when there is no clock-in. Once 24 hours have passed since clock-in, or
        /// editing is offered, a clocked-out day shows its full payable time. A still-open day
        /// instead shows the edit-hours prompt (unless submitted) and is capped at
        /// `MaximumPayableTime`. In all other cases the uncapped value is returned.
        /// </summary>
        private TimeSpan GetTimeElapsed()
        {
            TapEditHoursTextVisible = false;

            if (!TimeCardDayHelper.HasClockIn(Day))
                return new TimeSpan(0);

            TimeSpan payableTimeCalculated = PayableTimeCalculated();

            if (TimeCardDayHelper.TwentyFourHoursFromClockInElapsed(Day) || ShowEditButton)
            {
                if (TimeCardDayHelper.HasClockOut(Day))
                    return payableTimeCalculated;

                TapEditHoursTextVisible = !TimeCardDayHelper.HasSubmitted(Day);

                if (payableTimeCalculated <= TimeCardConfiguration.MaximumPayableTime)
                    return payableTimeCalculated;

                return TimeCardConfiguration.MaximumPayableTime;                
            }

            return payableTimeCalculated;
        }

        /// <summary>
        /// Payable time is the paid span minus the sum of the break spans, with any open end
        /// measured to `DateTime.Now`. Example: clock-in 08:00 and clock-out 17:00, with breaks
        /// 12:00–12:30 and 15:00–15:15, gives 9h − 45m = 8h15m. It assumes a `Paid` event exists;
        /// `GetTimeElapsed` calls it only after `HasClockIn`.
        /// </summary>
        private TimeSpan PayableTimeCalculated()
        {
            var clockInEvent = Day.Events.FirstOrDefault(e => e.EventType == TimeCardEventType.Paid);

            var breakEvents = Day.Events.Where(e => e.EventType == TimeCardEventType.Unpaid).OrderBy(e => e.StartTime);

            // With no breaks, the result is simply the paid span, the same value the general path
            // below would give.
            if (!breakEvents.Any())
                return (clockInEvent.EndTime ?? DateTime.Now).Subtract(clockInEvent.StartTime);

            var totalBreakTime = breakEvents.Select(e => (e.EndTime ?? DateTime.Now).Subtract(e.StartTime))
                                            .Aggregate(new TimeSpan(0), (total, interval) => total.Add(interval));

            var totalTimeElapsedSinceClockIn = (clockInEvent.EndTime ?? DateTime.Now).Subtract(clockInEvent.StartTime);

            return totalTimeElapsedSinceClockIn.Subtract(totalBreakTime);
        }

        public string CurrentStatusLabelText
        {
            get
            {
                // `Active`, `Submitted` and `Complete` get the scheduled or not-scheduled prefix;
                // the other statuses show their own text alone.
                var scheduled = IsScheduled ? GetTranslation("Scheduled") : GetTranslation("NotScheduled");
                // Kept as the result when the status matches none of the cases below.
                var currentStatus = GetTranslation("Unknown");

                switch (CurrentStatus)
                {
                    case TimeCardDayStatus.Active:
                        currentStatus = scheduled + " - " + GetTranslation("Active");
                        break;
                    case TimeCardDayStatus.Submitted:
                        // The submit date is appended only when the day has one.
                        if (Day.SubmitDate != null)
                        {
                            currentStatus = scheduled + " - " + GetTranslation("Submitted") + " " + TimeHelpers.ShortMonthDayYearDateFormat(Day.SubmitDate.Value);
                        }
                        else
                        {
                            currentStatus = scheduled + " - " + GetTranslation("Submitted");
                        }
                        break;
                    case TimeCardDayStatus.Off:
                        currentStatus = GetTranslation("NotScheduled");
                        break;
                    case TimeCardDayStatus.Scheduled:
                        currentStatus = GetTranslation("Scheduled");
                        break;
                    case TimeCardDayStatus.Removed:
                        currentStatus = GetTranslation("Removed");
                        break;
                    case TimeCardDayStatus.Approved:
                        currentStatus = GetTranslation("Approved");
                        break;
                    case TimeCardDayStatus.Complete:
                        currentStatus = scheduled + " - " + GetTranslation("Completed");
                        break;
                    case TimeCardDayStatus.Pending:
                        currentStatus = GetTranslation("Pending");
                        break;
                }

                return currentStatus;
            }
        }

        public SplatColor StatusColor
        {
            get
            {
                // Purple for scheduled, green for active or complete, gray for everything else.
                if (CurrentStatus == TimeCardDayStatus.Scheduled)
                    return ExpressColor.TimeCardPurple();

                if (CurrentStatus == TimeCardDayStatus.Active || CurrentStatus == TimeCardDayStatus.Complete)
                    return ExpressColor.TimeCardGreen();

                return ExpressColor.TimeCardGray();
            }
        }

        private string GetInformationText()
        {
            // The out-of-assignment message takes priority. The submit reminder shows only inside
            // the assignment dates, while no time-card submit date is set.
            if (!IsWithinAssignedJobDates)
                return GetTranslation("CannotLogHoursOutOfAssignmentDates");

            if (TimeCardSubmitDate == null)
                return GetTranslation("SubmitTimeCardAfterTheLastScheduledShiftDay");

            return string.Empty;
        }

        /// <summary>
        /// A clock-out entry is compared by its end time, and counts as not after the boundary
        /// while still open. Clock-in and break entries are compared by their start time.
        /// </summary>
        private static bool IsEventAfterDateTime(TimelineEventViewModel timelineEvent, DateTime dateTime)
        {
            if (timelineEvent.Model.EventType == TimeCardEventType.Paid)
            {
                if (timelineEvent.IsClockOut)
                {
                    if (timelineEvent.Model.EndTime.HasValue)
                        return timelineEvent.Model.EndTime.Value > dateTime;

                    return false;
                }

                return timelineEvent.Model.StartTime > dateTime;
            }

            return timelineEvent.Model.StartTime > dateTime;
        }
    }
}
