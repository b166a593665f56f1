/*
 * Drives a week-long schedule screen with one page per day: it turns a time card's days into child
 * page view models, tracks the current page, and records clock-in, breaks and clock-out by editing
 * the current day's events and posting the whole card to the time card service. After each
 * successful post or fetch, SetupViewModel rebuilds every page from the returned card, so pages,
 * selected date and current index are all derived again. Setting CurrentPageIndex is the shared
 * hub: day buttons, calendar taps and swipes all go through it, and it moves the selected date,
 * refreshes that page and starts or stops a one-second timer. Clock-in must pass overlap checks
 * and a location and permission flow before its event is written. Contextual help reads element
 * positions from provider delegates that the view assigns.
 */
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.DtoModels;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.Models.Helpers;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Express.Services;
using Express.Services.ContextualHelp;
using Express.Services.ContextualHelp.Impl;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.ViewModels;
using Plugin.Calendars.Abstractions;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace Express.ViewModels.MyJobs
{
    [ScreenName("My Job Schedule")]
    public class MyJobScheduleViewModel : BaseViewModel, IMyJobScheduleContextualViewModel
    {
        private readonly IMvxViewModelLoader _viewModelLoader;
        private readonly ILocationService _locationService;
        private readonly IClockInWithGeoFencingService _geofencingProviderService;
        private readonly IContextualHelpService _contextualHelpService;
        /// <summary>
        /// Ticks every second into UpdateCurrentTime. The CurrentPageIndex setter starts it only
        /// while the visible day is working and stops it otherwise; OnDeactivated also stops it.
        /// </summary>
        private readonly TimerService _timer;
        private readonly IDeviceSettingsService _deviceSettingsService;
        private readonly IPermissionsService _permissionsService;
        private readonly ICalendarService _calendarService;
        private readonly ILogger _logger;


        private DateTime _selectedDate;
        private bool _submitTimesheetVisible;
        private int _currentPageIndex;
        /// <summary>
        /// Holds whether the most recent DoClockIn saved successfully. GetClockOutPosition uses it
        /// to decide whether to offer the clock-out help element.
        /// </summary>
        private bool _firstTimeClockIn;

        /// <summary>
        /// The job whose key is used for every time card request. The same object is handed to each
        /// page when pages are built.
        /// </summary>
        private IAssignedDetailedJob _jobDetails;

        /// <summary>
        /// A null TimeCard makes the comparison with true fail, so the submit text is shown until a
        /// card is loaded and found submitted.
        /// </summary>
        public string SubmitTimesheetButtonTitle => TimeCard?.IsTimeCardSubmitted() == true ? GetTranslation("ViewTimecard") : GetTranslation("SubmitTimecard");
        public string ElectronicTimeCaptureNotAvailableText => GetTranslation("ElectronicTimeCaptureNotAvailable");

        public bool OpenedAsUnsubmitted { get; set; }
        public ITimeCard TimeCard { get; private set; }
        public string ScheduleDetail { get; private set; }

        public DateTime SelectedDate
        {
            get => _selectedDate;
            private set
            {
                _selectedDate = value;
                RaisePropertyChanged(() => SelectedDate);
            }
        }

        public DateTime StartingDate { get; set; }
        public bool IsTimeLoggingEnabled { get; set; }


        public bool SubmitTimesheetVisible
        {
            get => _submitTimesheetVisible;
            private set
            {
                _submitTimesheetVisible = value;
                RaisePropertyChanged(() => SubmitTimesheetVisible);
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. It holds the id of the most recently shown
        /// clock-out confirmation; both the confirm handler and the cancel handler hide the dialog
        /// through it.
        /// </summary>
        private static string _clockOutDialogId;

        public IEnumerable<DateTime> MarkedDates { get; set; }

        /// <summary>
        /// Built by SetupViewModel in the same order as TimeCard.Days, so a page index is also a
        /// day index. DoClockIn, AddCalendarEvent and the day navigation methods index
        /// TimeCard.Days with CurrentPageIndex and depend on this.
        /// </summary>
        public IList<MyJobSchedulePageViewModel> Pages { get; set; }
        /// <summary>
        /// The setter has no range check; ElementAt throws for an index outside Pages, so callers
        /// keep it in range (ScrolledToPage checks it explicitly).
        /// </summary>
        public int CurrentPageIndex
        {
            get => _currentPageIndex;
            set
            {
                // Stored before the lookup on the next line, because that lookup reads the value
                // back through the getter.
                _currentPageIndex = value;

                var viewModel = Pages.ElementAt(CurrentPageIndex);
                var day = viewModel.Day;

                // The submit button's visibility is recomputed from the job setting on every page
                // change, not only at setup.
                SubmitTimesheetVisible = IsTimeLoggingEnabled;
                // A day with no shift start keeps the current SelectedDate.
                SelectedDate = day.ShiftStart?.Date ?? SelectedDate;
                RaisePropertyChanged(() => CurrentPageIndex);
                viewModel.UpdateCardProperties();

                // Only a working day needs live time updates. For example, moving from an open
                // shift to an unworked day stops the ticks, so UpdateCurrentTime no longer runs
                // for the new page.
                if (day.IsWorking())
                {
                    _timer.Start();
                }
                else
                {
                    _timer.Stop();
                }
            }
        }

        public ICommand SelectCalendarDayCommand { get; }
        public ICommand AddCalendarEventCommand { get; }

        public ICommand EditHoursCommand { get; set; }

        public ICommand ShowWeekSummaryCommand { get; set; }

        public StateChangedHandler ContextualHelpStateChanged { get; set; }

        /// <summary>
        /// Assigned by the view. GetContextualHelpElement pairs the position it returns with the
        /// translated help text.
        /// </summary>
        public Func<ContextualHelpElementData> CurrentClockInPositionProvider { get; set; }

        public ContextualHelpElementData GetClockInToCurrentShiftPosition()
        {
            return GetContextualHelpElement(CurrentClockInPositionProvider, GetTranslation("TapHereToClockInToTheCurrentShift"));
        }

        public Func<ContextualHelpElementData> CurrentTimePositionProvider { get; set; }

        public ContextualHelpElementData GetCurrentTimePosition()
        {
            return GetContextualHelpElement(CurrentTimePositionProvider, GetTranslation("TheTotalLoggedTimeForTheCurrentShift"));
        }

        public Func<ContextualHelpElementData> FirstScheduledDayPositionProvider { get; set; }

        public ContextualHelpElementData GetFirstScheduledDayDotPosition()
        {
            return GetContextualHelpElement(FirstScheduledDayPositionProvider, 
                GetTranslation("ADotIndicatesAShiftIsScheduledForThatSpecificDay"));
        }

        public Func<ContextualHelpElementData> ClockOutPositionProvider { get; set; }

        public ContextualHelpElementData GetClockOutPosition()
        {
            // No clock-out help is offered unless a clock-in has just saved and the current page
            // no longer shows its clock-in button.
            if(!_firstTimeClockIn || Pages.ElementAt(CurrentPageIndex).ShowClockIn)
            {
                return null;
            }

            return GetContextualHelpElement(ClockOutPositionProvider, 
                GetTranslation("IfYourNeedToAdjust"));
        }   

        public MyJobScheduleViewModel(IDataContext dataContext,
                                      ILogger logger,
                                      IAnalyticsService tracker,
                                      IParameterService parameterService,
                                      ISettingsService settingsService,
                                      IProcessHUDService processHUDService,
                                      IMvxNavigationService navigationService,
                                      IMvxViewModelLoader viewModelLoader,
                                      ILocationService locationService,
                                      IContextualHelpService contextualHelpService,
                                      IDeviceSettingsService deviceSettingsService,
                                      ICalendarService calendarService,
                                      IClockInWithGeoFencingService geofencingProviderService,
                                      IPermissionsService permissionsService)
            : base(dataContext,
                  logger,
                  tracker,
                  settingsService,
                  parameterService,
                  processHUDService,
                  navigationService)
        {
            _viewModelLoader = viewModelLoader;
            _locationService = locationService;
            _contextualHelpService = contextualHelpService;
            _calendarService = calendarService;
            // Created but not started here; the first CurrentPageIndex assignment in
            // SetupViewModel decides whether it runs.
            _timer = new TimerService(TimeSpan.FromSeconds(1), UpdateCurrentTime);
            _deviceSettingsService = deviceSettingsService;

            SelectCalendarDayCommand = new MvxCommand<DateTime>(SelectCalendarDay);
            AddCalendarEventCommand = new MvxAsyncCommand(AddCalendarEvent);

            // Pages stays empty until SetupViewModel fills it from a time card.
            Pages = new List<MyJobSchedulePageViewModel>();

            _geofencingProviderService = geofencingProviderService;
            _permissionsService = permissionsService;
            _logger = logger;
        }

        /// <summary>
        /// Must run before the screen is used and runs again after every successful update or
        /// refresh. _jobDetails and TimeCard are set first because CreatePageViewModel reads both
        /// while the pages are built. The selected date then goes into the backing field without a
        /// notification, because CalculateDefaultLandingPageIndex reads SelectedDate.
        /// RaiseAllPropertiesChanged at the end notifies the view once for everything.
        /// </summary>
        public void SetupViewModel(IAssignedDetailedJob jobDetails, ITimeCard timeCard, DateTime selectedDate, string scheduleDetail)
        {
            _jobDetails = jobDetails;
            TimeCard = timeCard;
            ScheduleDetail = scheduleDetail;
            StartingDate = TimeCard.StartingDate();
            MarkedDates = TimeCard.MarkedDates(_jobDetails);
            IsTimeLoggingEnabled = _jobDetails.IsTimeLoggingEnabled;

            Pages = TimeCard.Days.Select(CreatePageViewModel).ToList();

            _selectedDate = selectedDate;
            // This day is passed on to choose the landing page. If it is not found in the card,
            // its index falls back to 0.
            var defaultDay = TimeCard.DayMatchingShiftStartDate(selectedDate);
            CurrentPageIndex = CalculateDefaultLandingPageIndex(defaultDay);

            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Picks the first page to show. A non-default SelectedDate always wins. With a default
        /// date: today's page wins if it already has a clock-in. Otherwise, a page whose shift
        /// started yesterday wins while it is still open: clocked in, not clocked out, and less
        /// than 24 hours since clock-in. Failing both, today's page is used. Example: no clock-in
        /// today, and yesterday's shift was clocked in at 22:00 with no clock-out, 10 hours ago, so
        /// yesterday's page is chosen.
        /// </summary>
        private int CalculateDefaultLandingPageIndex(ITimeCardDay selectedDay)
        {
            // IndexOf returns a nullable index; a day not in the card gives 0.
            var selectedDayPageIndex = TimeCard.IndexOf(selectedDay) ?? 0;

            if (SelectedDate != default)
                return selectedDayPageIndex;
            
            var todayDate = DateTime.Today.Date;
            var todayShiftPage = Pages.FirstOrDefault(x => x.Day.ShiftStart?.Date == todayDate);

            if (todayShiftPage?.Day.HasClockIn() == true)
                return TimeCard.IndexOf(todayShiftPage.Day) ?? 0;

            // Pages without a shift start are excluded. Among the rest, the first whose shift
            // starts on the day before today is taken.
            var workingShiftCoveringToday = Pages.FirstOrDefault(x =>
            {
                var shiftStartDate = x.Day.ShiftStart?.Date;
                var yesterday = todayDate.Yesterday();

                if (shiftStartDate == default) return false;
                
                return shiftStartDate == default || shiftStartDate == yesterday;
            });
            
            var workingShiftCoveringTodayHasClockIn = workingShiftCoveringToday?.Day.HasClockIn() == true;
            
            // Nullable on purpose: with no matching page this is null, and the comparison with
            // false below rejects it just like a day that has a clock-out.
            var workingShiftCoveringTodayHasClockOut = workingShiftCoveringToday?.Day.HasClockOut();
            
            if(workingShiftCoveringTodayHasClockIn && workingShiftCoveringTodayHasClockOut == false && !workingShiftCoveringToday.Day.TwentyFourHoursFromClockInElapsed())
            {
                return TimeCard.IndexOf(workingShiftCoveringToday.Day) ?? 0;
            }
            
            // If IndexOf yields null here, the index worked out from the selected day is used
            // instead.
            return TimeCard.IndexOf(todayShiftPage?.Day) ?? selectedDayPageIndex;
        }
                  
        /// <summary>
        /// Replacing the job notifies every property but does not rebuild pages. Existing pages
        /// keep the job object they were created with until the next SetupViewModel.
        /// </summary>
        public IAssignedDetailedJob JobDetails
        {
            get => _jobDetails;
            set
            {
                _jobDetails = value;
                RaiseAllPropertiesChanged();
            }
        }

        public override void OnActivated()
        {
            base.OnActivated();

            // Refreshes the current page's time at once instead of waiting for the first timer
            // tick.
            UpdateCurrentTime();
            SetupContextualHelp();
        }

        public void SetupContextualHelp()
        {
            _contextualHelpService.Process(this);
            // Not awaited, so activation continues while the delayed help notification is still
            // pending.
            UpdateContextualStateDelayed();
        }

        public override void OnDeactivated()
        {
            // Exceptions from these steps are logged and not rethrown.
            try
            {
                _contextualHelpService?.Stop(this);
                _timer?.Stop();
                base.OnDeactivated();
            }
            catch(Exception exception)
            {
                _logger.Error("An error occured on JobViewModel Overide - " + exception.Message); 
            }
        }

        private void UpdateCurrentTime()
        {
            // Uses the backing field directly. It is called by every timer tick and by
            // OnActivated.
            Pages[_currentPageIndex].UpdateTime();
        }

        /// <summary>
        /// Subscribers to ContextualHelpStateChanged are notified only after the one-second wait,
        /// not at the moment of the call.
        /// </summary>
        private async Task UpdateContextualStateDelayed()
        {
            await Task.Delay(1000);
            ContextualHelpStateChanged?.Invoke();
        }

        /// <summary>
        /// Loads a page through the MvvmCross loader and wires all of its actions back to this view
        /// model. Clock-in, breaks, clock-out and day navigation therefore always act on whichever
        /// page is current, whichever page raised them. EditHoursCommand is copied by value, so
        /// only pages built after it is set receive it.
        /// </summary>
        private MyJobSchedulePageViewModel CreatePageViewModel(ITimeCardDay day)
        {
            var viewModel = (MyJobSchedulePageViewModel)_viewModelLoader.LoadViewModel(
                MvxViewModelRequest.GetDefaultRequest(typeof(MyJobSchedulePageViewModel)),
                null,
                null);

            viewModel.Day = day;
            viewModel.JobDetails = _jobDetails;
            viewModel.TimeCardSubmitDate = TimeCard.SubmitDate();
            viewModel.PreviousDayCommand = new MvxAsyncCommand(GoToPreviousDay);
            viewModel.NextDayCommand = new MvxAsyncCommand(GoToNextDay);
            viewModel.ClockInCommand = new MvxAsyncCommand(DoClockIn);
            viewModel.StartBreakCommand = new MvxAsyncCommand(StartBreak);
            viewModel.EndBreakCommand = new MvxAsyncCommand(EndBreak);
            // CanExecute is false while IsOnActivatedRunning is set.
            viewModel.ClockOutCommand = new MvxCommand(ClockOut, () => IsClockOutCommandEnabled);
            viewModel.EditHoursCommand = EditHoursCommand;
            viewModel.NextDayHasClockIn = CheckIfNextDayHasClockIn(day);
            
            viewModel.ScheduleDetailsCommand = new MvxAsyncCommand(ShowScheduleDetails);
            // The button appears only when the day is marked for this job and there is schedule
            // detail text to show.
            viewModel.ShowScheduleDetailsButton = day.IsMarked(_jobDetails) && !ScheduleDetail.IsNullOrEmpty();

            return viewModel;
        }

        private bool IsClockOutCommandEnabled => !IsOnActivatedRunning;

        /// <summary>
        /// For a day inside the week, this reports whether the following day has a clock-in. For
        /// the last day there is no following page, so TimeCard.LastPossible having a value stands
        /// in. Example: with 7 days, the day at index 6 fails the bound check (6 &lt; 6 is false)
        /// and returns whether LastPossible is set.
        /// </summary>
        private bool CheckIfNextDayHasClockIn(ITimeCardDay currentDay)
        {
            var currentDayIndex = TimeCard.Days.IndexOf(currentDay);
            
            if (currentDayIndex < TimeCard.Days.Count -1)
            {
                return TimeCard.Days[currentDayIndex + 1].HasClockIn();
            }
            
            return TimeCard.LastPossible.HasValue;
        }

        private async Task ShowScheduleDetails()
        {
            // The schedule detail text is shown as-is, inside an error-style dialog used here as a
            // simple title and message box.
            var parameters = new AsyncErrorDialogParametersBuilder()
                .AddTitle(GetTranslation("YourScheduleDetails"))
                .AddMessage(ScheduleDetail);

            await ProcessHUDService.ShowDialogAsync(parameters.Build());
        }

        /// <summary>
        /// Steps back one page within the loaded week. On the first page it loads the previous week
        /// and lands on its last day. If the fetch fails, the card is unchanged and the index jumps
        /// to the last day of the current week.
        /// </summary>
        private async Task GoToPreviousDay()
        {
            if (CurrentPageIndex > 0)
            {
                CurrentPageIndex--;
            }
            else
            {
                //When selecting the first day, we need to refetch the week entries to properly load the previous week
                await RefreshTimeCard(_jobDetails.Key, beginningOfWeek: TimeCard.BeginningOfPreviousWeek(), cachedRequestMode: CachedRequestMode.Cached);
                // Overrides the landing page that SetupViewModel chose inside RefreshTimeCard.
                CurrentPageIndex = TimeCard.Days.Count() - 1;
            }
        }

        /// <summary>
        /// Mirrors GoToPreviousDay: it moves forward within the week, or on the last page loads the
        /// next week and lands on its first day.
        /// </summary>
        private async Task GoToNextDay()
        {
            if (CurrentPageIndex < TimeCard.Days.Count() - 1)
            {
                CurrentPageIndex++;
            }    
            else
            {
                //When selecting the last day, we need to refetch the week entries to properly load the next week
                await RefreshTimeCard(_jobDetails.Key, beginningOfWeek: TimeCard.BeginningOfNextWeek(), cachedRequestMode: CachedRequestMode.Cached);
                CurrentPageIndex = 0;
            }
        }
        
        /// <summary>
        /// Goes to the first day whose shift start falls on the tapped date. Days without a shift
        /// start are never matched, and with no match the current page stays as it is.
        /// </summary>
        private void SelectCalendarDay(DateTime calendarDay)
        {
            for (int i = 0; i < TimeCard.Days.Count(); i++)
            {
                var dayDate = TimeCard.Days.ElementAt(i).ShiftStart?.Date;
                var calendarDate = calendarDay.Date;

                if (dayDate != default && dayDate == calendarDate)
                {
                    CurrentPageIndex = i;
                    break;
                }
            }
        }

        public void ScrolledToPage(int pageIndex)
        {
            // Indexes from the view outside 0..Pages.Count-1 are ignored, so the setter's
            // ElementAt never receives them.
            if (pageIndex >= 0 && pageIndex <= Pages.Count - 1)
            {
                CurrentPageIndex = pageIndex;
            }
        }

        /// <summary>
        /// Requires the day to have both ShiftStart and ShiftEnd, since .Value throws on a null.
        /// The job title serves as both name and description, and the client name serves as the
        /// location.
        /// </summary>
        private CalendarEventDto CreateCalendarEvent(ITimeCardDay selectedDay)
        {
            return new CalendarEventDto()
            {
                Name = _jobDetails.JobTitle,
                AllDay = false,
                Start = selectedDay.ShiftStart.Value,
                End = selectedDay.ShiftEnd.Value,
                Description = _jobDetails.JobTitle,
                Location = _jobDetails.ClientName
            };
        }

        /// <summary>
        /// Shows a spinner, builds events for the current day and for every scheduled day, reads
        /// the stored calendar id, and lists writable calendars. With none, it hides the spinner
        /// and explains that calendar access is needed. Otherwise it opens the calendar picker
        /// modal and hides the spinner after that call returns.
        /// </summary>
        private async Task AddCalendarEvent()
        {
            var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var selectedDay = TimeCard.Days.ElementAt(CurrentPageIndex);
            var calendarEvent = CreateCalendarEvent(selectedDay);
            // Deferred query: the week's events are created only when the receiving view model
            // enumerates them.
            var calendarWeek = TimeCard.Days.Where(d => d.IsScheduled(_jobDetails)).Select(t => CreateCalendarEvent(t));

            string calendarId = string.Empty;

            try
            {
                // A failure here is logged, and calendarId stays empty, so the picker opens
                // without a preselected calendar id.
                calendarId = await SettingsService.GetCalendarId();
            }
            catch(Exception exception)
            {
                Log.Error(exception, "Failed to get calendar id");
            }


            var calendars = await LoadCalendars();

            if(calendars == null || !calendars.Any())
            {
                ProcessHUDService.HideDialog(id);

                var parameters = 
                    new AsyncTitleMessageDismissDialogParameters(GetTranslation("CalendarAccessRequired"), GetTranslation("CalendarMissing"));

                await ProcessHUDService.ShowDialogAsync(parameters);
                
                return;
            }

            await this.ShowViewModelAsModalWithCustomParameters<CalendarTableViewModel>(new CalendarTableViewModel.CalendarTableViewParameters()
            {
                CalendarEvent = calendarEvent,
                CalendarEventWeek = calendarWeek,
                Calendars = calendars,
                CalendarId = calendarId,
            });

            ProcessHUDService.HideDialog(id);
        }

        private async Task<IEnumerable<Calendar>> LoadCalendars()
        {
            // Only calendars that allow event edits are returned. A null list from the service
            // stays null, and AddCalendarEvent treats that the same as an empty one.
            var calendars = await _calendarService.GetCalendars();

            return calendars?.Where(x => x.CanEditEvents);
        }

        /// <summary>
        /// Runs its guards in order: overlap with the card's earliest time, overlap with the
        /// previous day's work, then location availability and distance. Only after all of them
        /// pass does it replace the day's events with one paid event and post the card.
        /// _firstTimeClockIn records whether that save succeeded.
        /// </summary>
        public async Task DoClockIn()
        {
            var timeNow = DateTime.Now;
            ICoordinates currentLocation = null;
            
            // On the week's first page there is no previous day in the card, so
            // TimeCard.EarliestPossible serves as the lower bound.
            if (CurrentPageIndex == 0 && timeNow < TimeCard.EarliestPossible)
            {
                await ShowStartTimeCanNotOverlapTheEndTimeMessageAsync();

                return;
            }

            if (CurrentPageIndex > 0)
            {
                var currentDay = TimeCard.Days[CurrentPageIndex];
                var lastDay = TimeCard.Days[CurrentPageIndex - 1];
                
                if (lastDay.HasClockOut())
                {
                    //We are checking for the latest entry which is clock out to ensure
                    //that we have the last time which was entered even after break end
                    //Use case is to prevent the user to be able to clock out 
                    //between the shift of break end and the start of the new shift. 
                    var lastWorkEndTime = lastDay.Events.First(e => e.EventType == TimeCardEventType.Paid)
                        .EndTime;

                    // Example: the previous day's paid work ends Wednesday 08:30, the current
                    // shift starts Wednesday, and it is now 08:00, so clock-in is refused. If the
                    // end time were on Tuesday, the date check would fail and clock-in would
                    // proceed.
                    if (lastWorkEndTime.Value.Date == currentDay.ShiftStart.Value.Date && lastWorkEndTime > timeNow)
                    {
                        await ShowStartTimeCanNotOverlapTheEndTimeMessageAsync();

                        return;
                    }
                }
            }

            var locationState = await HandleLocationAvailability();

            // For these results the user was sent to settings or cancelled, so nothing is recorded
            // and the user has to tap clock-in again.
            if (locationState == HandleLocationResult.Cancel || locationState == HandleLocationResult.GrantPermission || locationState == HandleLocationResult.EnableServices)
            {
                return;
            }

            // A ClockIn result means the user chose to clock in without location, so
            // currentLocation stays null. Any other result reads the device location and applies
            // the distance check.
            if(locationState != HandleLocationResult.ClockIn)
            {
                var location = await _locationService.GetCurrentLocationAsync();
                currentLocation = location?.ToCoordinates();

                if(!await HandleLocationDistance(currentLocation))
                {
                    return; //If we for any reason don't have location, don't Clock In
                }
            }

            // Kind is set to Unspecified so the local wall-clock time is stored without a local or
            // UTC marker; the break and clock-out stamps do the same.
            var evt = new TimeCardEvent()
            {
                EventType = TimeCardEventType.Paid,
                StartTime = DateTime.SpecifyKind(timeNow, DateTimeKind.Unspecified),
                Coordinates = currentLocation
            };

            var day = Pages.ElementAt(CurrentPageIndex).Day;
            // Replaces the day's event list outright, so the card posted next holds only this
            // single paid event for the day.
            day.Events = new List<ITimeCardEvent>() { evt };

            var clockInSuccessfull = await UpdateTimeCard();

            _firstTimeClockIn = clockInSuccessfull;

            // Awaited here, unlike in SetupContextualHelp, so DoClockIn finishes only after the
            // help state has been notified.
            await UpdateContextualStateDelayed();
        }

        private async Task ShowStartTimeCanNotOverlapTheEndTimeMessageAsync()
        {
            var parameters = new AsyncDialogParameters()
            {
                Type = DialogState.FriendlyMessage,
                Title = GetTranslation("StartTimeCanNotOverlapTheEndTime")
            };
            await ProcessHUDService.ShowDialogAsync(parameters);
        }

        /// <summary>
        /// Returns whether clock-in may go ahead. No device coordinates means no; a job without
        /// coordinates means yes; more than 1 mile away asks the user to confirm. Example: 1.4
        /// miles shows the dialog and "No" returns false, while exactly 1.0 mile passes without a
        /// dialog.
        /// </summary>
        private async Task<bool> HandleLocationDistance(ICoordinates coordinates)
        {
            if (coordinates == null)
            {
                return false;
            }
            
            if (_jobDetails?.Coordinates == null)
            {
                _logger.Debug("User is doing Clock In without coordinates");
                return true;
            }

            if (_jobDetails.Coordinates.GetDistance(coordinates, DistanceUnit.Miles).Value > 1)
            {
                if(!await ShowConfirmLocationDialog())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The geofencing service decides the state for the week and calls back into one of the two
        /// dialog functions when services are off or permission is missing. The chosen result is
        /// then acted on here and returned, so that DoClockIn can stop.
        /// </summary>
        private async Task<HandleLocationResult> HandleLocationAvailability()
        {
            // Holds the Monday-based week start of the card's starting date and is passed on to
            // the geofencing check.
            var endOfWeek = TimeCard.StartingDate().BeginningOfWeek(DayOfWeek.Monday); 

            var result = await _geofencingProviderService.CheckLocationServices(endOfWeek,
                async() => await ShowEnableLocationDialog(GetTranslation("YourLocationServiceIsDisabled"), HandleLocationResult.EnableServices),
                async() => await ShowEnableLocationDialog(GetTranslation("ItAppearsYouHaveNotGrantedExpressPermissionLocation"), HandleLocationResult.GrantPermission));

            if(result == HandleLocationResult.EnableServices)
            {
                await _deviceSettingsService.OpenLocationSettings();
            }
            else if(result == HandleLocationResult.GrantPermission)
            {
                // The in-app request is made only if it has never been asked and the platform
                // still allows asking. In every other case, or if the request is denied, the app
                // settings page opens instead.
                var permissionGranted = false;
                if (!await _permissionsService.WasPermissionRequested<Permissions.LocationWhenInUse>())
                {
                    if (await _permissionsService.CanAskForPermission<Permissions.LocationWhenInUse>())
                    {
                        permissionGranted = await _permissionsService.RequestPermission<Permissions.LocationWhenInUse>();
                    }
                }
                
                if (!permissionGranted)
                {
                    await _deviceSettingsService.OpenAppSettings();
                }
            }

            return result;
        }

        /// <summary>
        /// A TaskCompletionSource turns the dialog's option callbacks into an awaitable result.
        /// Each handler hides the dialog and completes the task. The proceed option returns the
        /// resultArea passed in, so one dialog serves both the services-off case and the permission
        /// case.
        /// </summary>
        private async Task<HandleLocationResult> ShowEnableLocationDialog(string description, HandleLocationResult resultArea)
        {
            var tcs = new TaskCompletionSource<HandleLocationResult>();

            var proceedOption = new DialogOption(GetTranslation("YesProceedToSettings"), true);
            proceedOption.SelectionHandler += (sender, e) => 
            {
                if (sender is DialogOption o)
                {
                    ProcessHUDService.HideDialog(o.DialogId);
                    tcs.SetResult(resultArea);
                }
            };

            var clockInOption = new DialogOption(GetTranslation("NoClockInAnyways"));
            clockInOption.SelectionHandler += (sender, e) => 
            {
                if (sender is DialogOption o)
                {
                    ProcessHUDService.HideDialog(o.DialogId);
                    tcs.SetResult(HandleLocationResult.ClockIn);
                }
            };

            var cancelOption = new DialogOption(GetTranslation("Cancel"));
            cancelOption.SelectionHandler += (sender, e) =>
            {
                if (sender is DialogOption o)
                {
                    ProcessHUDService.HideDialog(o.DialogId);
                    tcs.SetResult(HandleLocationResult.Cancel);
                }
            };

            var dialogOptions = new List<DialogOption>
            {
                proceedOption,
                clockInOption,
                cancelOption,
            };

            ProcessHUDService.ShowDialog(new OptionsDialogParameters(GetTranslation("EnableLocation"), description, dialogOptions) { Vertical = true });

            return await tcs.Task;
        }

        /// <summary>
        /// Same callback-to-task pattern as ShowEnableLocationDialog, but with a yes/no result. The
        /// message is formatted with the job's full address, without the company name.
        /// </summary>
        private async Task<bool> ShowConfirmLocationDialog()
        {
            var tcs = new TaskCompletionSource<bool>();

            var yesOption = new DialogOption(GetTranslation("Yes"), true);
            yesOption.SelectionHandler += (sender, e) =>
            {
                if (sender is DialogOption o)
                {
                    ProcessHUDService.HideDialog(o.DialogId);
                    tcs.SetResult(true);
                }
            };

            var noOption = new DialogOption(GetTranslation("No"));
            noOption.SelectionHandler += (sender, e) =>
            {
                if (sender is DialogOption o)
                {
                    ProcessHUDService.HideDialog(o.DialogId);
                    tcs.SetResult(false);
                }
            };

            var dialogOptions = new List<DialogOption>
            {
                noOption,
                yesOption
            };

            ProcessHUDService.ShowDialog(new OptionsDialogParameters(GetTranslation("ConfirmYourLocation"), 
                
                string.Format(GetTranslation("ItAppearsYouAreCurrentlyNotAtYourLocation"), 
                _jobDetails.GetFullJobAddressString(withCompanyName: false)), dialogOptions));

            return await tcs.Task;
        }

        /// <summary>
        /// Appends an unpaid event starting now to a fresh copy of the day's events, assigns the
        /// copy back to the day, and posts the whole card.
        /// </summary>
        public async Task StartBreak()
        {
            var breakEvent = new TimeCardEvent()
            {
                EventType = TimeCardEventType.Unpaid,
                StartTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified),
            };

            var day = Pages.ElementAt(CurrentPageIndex).Day;
            var eventList = day.Events.ToList();
            eventList.Add(breakEvent);
            day.Events = eventList;

            await UpdateTimeCard();
        }

        /// <summary>
        /// Requires an unpaid event on the day. The latest one is stamped with an end time, since
        /// an earlier break may already be closed.
        /// </summary>
        public async Task EndBreak()
        {
            var day = Pages.ElementAt(CurrentPageIndex).Day;
            day.Events.LastOrDefault(e => e.EventType == TimeCardEventType.Unpaid).EndTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

            await UpdateTimeCard();
        }

        /// <summary>
        /// Stamps the end time on the first paid event, the one DoClockIn created. It is reached
        /// only through the confirmation dialog in ClockOut.
        /// </summary>
        public async Task DoClockOut()
        {
            var day = Pages.ElementAt(CurrentPageIndex).Day;
            day.Events.FirstOrDefault(e => e.EventType == TimeCardEventType.Paid).EndTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

            await UpdateTimeCard();
        }

        /// <summary>
        /// Posts the whole card for the Monday-based week of SelectedDate and returns whether the
        /// change was accepted. Errors are handled only on a live response; a cached response with
        /// an error falls through to the success path. On success the screen is rebuilt from the
        /// returned card, or from the locally edited card if the response has no value.
        /// </summary>
        private async Task<bool> UpdateTimeCard()
        {
            var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            var parameters = new UpdatedTimeCardParams()
            {
                TimeCard = TimeCard.ToTimeCard()
            };
            var timeCardParams = new TimeCardParams() { Key = _jobDetails.Key, BeginningOfWeek = SelectedDate.BeginningOfWeek(DayOfWeek.Monday) };

            var response = await DataContext.TimeCardService.UpdateTimeCard(parameters, timeCardParams);

            // Both special statuses reload live data before showing their message. 406 is reported
            // as an already-submitted time card, and 409 as a schedule conflict; when the job has
            // an office phone, the message includes it.
            if (response.Error != null && response.Type == ResponseType.Live)
            {
                //Handle 406 and 409
                if(response.Error.HttpStatusCode == System.Net.HttpStatusCode.NotAcceptable 
                    || response.Error.HttpStatusCode == System.Net.HttpStatusCode.Conflict)
                {
                    ProcessHUDService.HideDialog(id);
                    // Goes through RefreshTimeCard and a job refetch, so the screen shows the
                    // server's state before the error message appears.
                    await UpdateData(true);

                    string title;
                    string message;

                    if (response.Error.HttpStatusCode == System.Net.HttpStatusCode.NotAcceptable)
                    {
                        title = GetTranslation("UnableToUpdateTimecard");
                        message = string.IsNullOrEmpty(_jobDetails.OfficePhone) 
                            ? GetTranslation("TimeCardWasSubmittedOfficePhoneNotAvailable") 
                            : string.Format(GetTranslation("TimeCardWasSubmittedOfficePhoneAvailable"), _jobDetails.OfficePhone);
                    }
                    else
                    {
                        title = GetTranslation("UnableToSaveTimecardEntry");
                        message = string.IsNullOrEmpty(_jobDetails.OfficePhone) 
                            ? GetTranslation("TimecardConflictScheduleOfficePhoneNotAvailable") 
                            : string.Format(GetTranslation("TimecardConflictScheduleOfficePhoneAvailable"), _jobDetails.OfficePhone);
                    }

                    var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                            .AddTitle(title)
                            .AddMessage(message);

                    await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
                }
                else
                {
                    ProcessHUDService.HideDialog(id);
                    // Any other live error gets the generic error dialog, with Instabug data built
                    // from this screen's name.
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                    //Create generic error alert
                    var parametersBuilder = new AsyncErrorDialogParametersBuilder()
                            .AddError(response.Error)
                            .AddInstabugErrorData(instabugErrorData);

                    await ProcessHUDService.ShowDialogAsync(parametersBuilder.Build());
                }

                return false;
            }

            // A null response value keeps the local edits on screen, and SelectedDate is passed
            // back so the landing page stays on the same date.
            SetupViewModel(_jobDetails, response.Value ?? TimeCard, SelectedDate, ScheduleDetail);

            ProcessHUDService.HideDialog(id);
            
            return true;
        }

        /// <summary>
        /// Deletes the locally stored next-week card only when one exists and its CarryOverHours is
        /// 0 or less. A missing card, or one that already shows carry-over, is left alone.
        /// </summary>
        async Task RemoveNextWeekTimeCardToForceUpdate (string jobDetailsKey, DateTime? beginningOfNextWeek)
        {
            //The purpose of this method is to remove cached data to force reload when user revists the app if 
            //there was carry over hours in next week.
            
            if (!beginningOfNextWeek.HasValue)
                return;

            var timecard = await DataContext.TimeCardService.GetTimeCardFromDatabase(jobDetailsKey, beginningOfNextWeek.Value);
            
            if (timecard is null || timecard.CarryOverHours > 0)
            {
                return;
            }

            await DataContext.TimeCardService.DeleteTimeCardFromDatabase(jobDetailsKey, beginningOfNextWeek.Value);
        }

        /// <summary>
        /// Loads one week's card and rebuilds the screen. The week defaults to StartingDate and the
        /// date to land on defaults to SelectedDate. The spinner is skipped during pull-to-refresh.
        /// On an error the dialog is shown and the current pages are left untouched.
        /// </summary>
        public async Task RefreshTimeCard(string key, DateTime? beginningOfWeek = default
                                          , DateTime? selectedDate = default
                                          , CachedRequestMode cachedRequestMode = CachedRequestMode.Auto)
        {
            string spinnerId = null;
            if (!PullToRefreshingFlag)
            {
                spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            }

            var timeCardParams = new TimeCardParams() 
            { 
                Key = key, 
                BeginningOfWeek = beginningOfWeek ?? StartingDate 
            };

            var timeCardResponse = await DataContext.TimeCardService.GetTimeCard(timeCardParams, cachedRequestMode);
            
            if (!DtoExtensions.ResponsesContainValue(out var error, timeCardResponse))
            {
                var parameters = InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName());
                await ProcessHUDService.ShowDialogAsync(parameters);
            }
            else
            {
                var timecard = timeCardResponse.Value;
                SetupViewModel(_jobDetails, timecard, selectedDate ?? SelectedDate, ScheduleDetail);
                
                // When the fetched card reports carry-over into the next week, that week's stored
                // copy goes through RemoveNextWeekTimeCardToForceUpdate.
                if (timecard.ContainNextWeekCarryOverHours())
                {
                    await RemoveNextWeekTimeCardToForceUpdate(_jobDetails.Key, timecard.BeginningOfNextWeek()); 
                }
            }

            if (!PullToRefreshingFlag)
            {
                ProcessHUDService.HideDialog(spinnerId);
            }
        }

        private void ClockOut()
        {
            // The async lambda runs as an event handler, so ClockOut returns right after the
            // dialog is shown, and clock-out completes later when Confirm is chosen.
            var confirmHandler = new EventHandler(async (s, e) =>
            {
                ProcessHUDService.HideDialog(_clockOutDialogId);
                await DoClockOut();
            });

            GetClockOutConfirmation(confirmHandler);
        }

        /// <summary>
        /// The cancel handler is attached to the Cancel option and also passed as the dialog's
        /// dismissal handler, so both close the dialog through the id stored in _clockOutDialogId.
        /// </summary>
        private void GetClockOutConfirmation(EventHandler confirmHandler)
        {
            var confirmOption = new DialogOption(GetTranslation("Confirm"));
            confirmOption.SelectionHandler += confirmHandler;

            var cancelOption = new DialogOption(GetTranslation("Cancel"), true);
            cancelOption.SelectionHandler += OptionsDialog_Cancelation;

            var parametrs = new OptionsDialogParameters(GetTranslation("ConfirmClockout"), 
                    GetTranslation("ConfirmClockoutMessage"), 
                    new List<DialogOption>() { confirmOption, cancelOption }, 
                    OptionsDialog_Cancelation);

            _clockOutDialogId = ProcessHUDService.ShowDialog(parametrs);
        }

        private void OptionsDialog_Cancelation(object sender, EventArgs args)
        {
            ProcessHUDService.HideDialog(_clockOutDialogId);
        }

        /// <summary>
        /// Raised only after the job details have been fetched and assigned successfully.
        /// </summary>
        public event EventHandler DataUpdated;

        /// <summary>
        /// Refreshes the time card first, keyed by the job currently held, and then refetches the
        /// job itself. Live mode bypasses cached data for both requests. The pages built during the
        /// refresh keep the previous job object even when the new job replaces it afterwards.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);

            await RefreshTimeCard(_jobDetails.Key, cachedRequestMode: live ? CachedRequestMode.Live : CachedRequestMode.Cached);

            //Update JobDetails
            var jobDetailsResponse = await DataContext.MyJobsService.GetMyJob(JobDetails.Key, live ? CachedRequestMode.Live : CachedRequestMode.Cached);

            if (!DtoExtensions.ResponsesContainValue(out var error, jobDetailsResponse))
            {
                //Create generic error alert
                var parameters = InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName());

                await ProcessHUDService.ShowDialogAsync(parameters);
            }
            else
            {
                JobDetails = jobDetailsResponse.Value;
                DataUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

    }
}
