/*
 * Lets the user add either one calendar event or a whole week of events to one of the device
 * calendars they can edit. Prepare reads a CalendarTableViewParameters, builds one switch per
 * editable calendar and sets the two date button labels. The Today and Week commands set a pair of
 * flags that stay opposite to each other, and tapping a switch makes it the only enabled one.
 * ConfirmEnabled combines both choices. Confirm passes the chosen events and calendar ID to the
 * event service, then closes the view whether the write succeeded or failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Utils;
using Express.ViewModels.Profile;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Plugin.Calendars.Abstractions;
using Serilog;
using Express.DtoModels;
using Calendar = Plugin.Calendars.Abstractions.Calendar;
using Express.Interfaces.Dialog;
using MvvmCross.Navigation;

namespace Express.ViewModels.MyJobs
{
    public class CalendarTableViewModel : BaseViewModel
    {
        #region Parameters

        /// <summary>
        /// Navigation payload for this screen; Prepare ignores any other parameter type.
        /// CalendarEvent supplies the date for both button labels and the date the native calendar
        /// opens on.
        /// </summary>
        [ScreenName("Calendar Table")]
        public class CalendarTableViewParameters
        {
            public CalendarEventDto CalendarEvent { get; set; }
            /// <summary>
            /// Events written when the week option is chosen instead of the single event.
            /// </summary>
            public IEnumerable<CalendarEventDto> CalendarEventWeek { get; set; }
            /// <summary>
            /// Only calendars with CanEditEvents become switches.
            /// </summary>
            public IEnumerable<Calendar> Calendars { get; set; }
            /// <summary>
            /// External ID of the calendar whose switch starts enabled; if it matches none, no
            /// switch starts on and Confirm stays disabled until the user picks one.
            /// </summary>
            public string CalendarId { get; set; }
        }
        #endregion

        #region Private fields
        private CalendarEventDto _calendarEvent;
        private IEnumerable<CalendarEventDto> _calendarEventWeek;
        private readonly IEventService _eventService;
        private readonly INativeAppService _nativeAppService;
        private string _todayButtonText;
        private string _theWeekButtonText;
        /// <summary>
        /// Created empty in the constructor so ConfirmEnabled can call Any before Prepare fills it.
        /// </summary>
        private ObservableCollection<ProfileSettingSwitchViewModel<string>> _calendars;
        /// <summary>
        /// Both flags start false, so neither date option is chosen until the user taps one; after
        /// that the setters keep them opposite.
        /// </summary>
        private bool _todaySelected;
        private bool _theWeekSelected;
        #endregion

        #region Public properties

        #region Texts
        public string AddToCalendarText
        {
            get
            {
                return GetTranslation("AddToCalendar");
            }
        }

        public string SelectCalendarText
        {
            get
            {
                return GetTranslation("WhichJobSchedule");
            }
        }

        public string CancelButtonText
        {
            get
            {
                return GetTranslation("Cancel");
            }
        }

        public string ConfirmButtonText
        {
            get
            {
                return GetTranslation("Confirm");
            }
        }

        public string SelectCalendarsText
        {
            get
            {
                return GetTranslation("SelectCalendars");
            }
        }

        public string TodayButtonText
        {
            get
            {
                return this._todayButtonText;
            }
            set
            {
                this.SetProperty(ref this._todayButtonText, value);
            }
        }

        public string TheWeekButtonText
        {
            get
            {
                return this._theWeekButtonText;
            }
            set
            {
                this.SetProperty(ref this._theWeekButtonText, value);
            }
        }
        #endregion

        #region Collections
        public ObservableCollection<ProfileSettingSwitchViewModel<string>> Calendars
        {
            get
            {
                return _calendars;
            }

            set
            {
                SetProperty(ref _calendars, value);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read of these command properties builds a new command object wrapping the handler
        /// below.
        /// </summary>
        public ICommand TodayCommand
        {
            get
            {
                return new MvxCommand(OnToday);
            }
        }

        public ICommand TheWeekCommand
        {
            get
            {
                return new MvxCommand(OnAllWeek);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new MvxCommand(OnCancel);
            }
        }

        public ICommand ConfirmCommand
        {
            get
            {
                return new MvxAsyncCommand(OnConfirm);
            }
        }
        #endregion

        /// <summary>
        /// True only when some switch is enabled and one of the two date options is chosen; right
        /// after Prepare with a matching CalendarId it is still false, because both flags start
        /// false.
        /// </summary>
        public bool ConfirmEnabled
        {
            get
            {
                return Calendars.Any(c => c.Enabled) && (TodaySelected || TheWeekSelected);
            }
        }

        public bool TodaySelected
        {
            get
            {
                return this._todaySelected;
            }
            set
            {
                // Setting either flag also sets the other to its negation, so assigning false here
                // selects the week option; all three dependent properties are raised because the
                // indirect changes would otherwise go unnoticed by bindings.
                _todaySelected = value;
                _theWeekSelected = !value;
                RaisePropertyChanged(() => TodaySelected);
                RaisePropertyChanged(() => TheWeekSelected);
                RaisePropertyChanged(() => ConfirmEnabled);
            }
        }

        public bool TheWeekSelected
        {
            get
            {
                return this._theWeekSelected;
            }
            set
            {
                _theWeekSelected = value;
                _todaySelected = !value;
                RaisePropertyChanged(() => TheWeekSelected);
                RaisePropertyChanged(() => TodaySelected);
                RaisePropertyChanged(() => ConfirmEnabled);
            }
        }

        #endregion

        public CalendarTableViewModel(IDataContext dataContext,
                                        ILogger logger,
                                        IAnalyticsService trackerService,
                                        ISettingsService settingsService,
                                        IParameterService parametersService,
                                        IProcessHUDService processHUDService,
                                        IMvxNavigationService navigationService,
                                        IEventService eventService,
                                        INativeAppService nativeAppService) : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _nativeAppService = nativeAppService;
            _eventService = eventService;
            _calendars = new ObservableCollection<ProfileSettingSwitchViewModel<string>>();
        }

        public override void Prepare(object parameters)
        {
            if (parameters == null)
            {
                return;
            }

            // Any other parameter type is skipped and the view keeps its empty list.
            var data = parameters as CalendarTableViewParameters;
            if (data != null)
            {
                SetWeekButtons(data.CalendarEvent.Start);
                this._calendarEvent = data.CalendarEvent;
                this._calendarEventWeek = data.CalendarEventWeek;
                // Each switch's Parameter is the calendar's ExternalID, which OnItemSelected and
                // AddCalendarEvent later use to find and target the calendar; the initial
                // EnabledProvider compares it with the CalendarId captured from the parameters.
                Calendars = new ObservableCollection<ProfileSettingSwitchViewModel<string>>(data.Calendars.Where(x => x.CanEditEvents)
                    .Select(x => new ProfileSettingSwitchViewModel<string>(x.ExternalID) { Title = x.Name, EnabledProvider = () => x.ExternalID == data.CalendarId, SelectionAction = OnItemSelected }));
                RaisePropertyChanged(() => Calendars);
            }
        }

        private void SetWeekButtons(DateTime calendarEventStart)
        {
            this.TodayButtonText = TimeHelpers.MonthDayYearDateFormat(calendarEventStart); ;
            // The week label shows the start of the week holding the event, with Monday given as
            // the first day; for an event on a Thursday it shows the date of the Monday three days
            // earlier.
            this.TheWeekButtonText = string.Format(GetTranslation("TheWeekStartingFormat"), TimeHelpers.MonthDayYearDateFormat(TimeHelpers.BeginningOfWeek(calendarEventStart, DayOfWeek.Monday)));
        }

        /// <summary>
        /// Gives single-choice behaviour: every switch's EnabledProvider is replaced so only the
        /// first switch whose Parameter equals externalId reports enabled; if none matches,
        /// selectedCalendar is null and every switch turns off.
        /// </summary>
        private void OnItemSelected(string externalId)
        {
            var selectedCalendar = Calendars.FirstOrDefault(x => x.Parameter == externalId);
            foreach (var calendarSwitcher in Calendars)
            {
                calendarSwitcher.EnabledProvider = () => calendarSwitcher.Equals(selectedCalendar);
            }

            // ConfirmEnabled depends on the switches, so it is raised by hand after they change.
            RaisePropertyChanged(() => ConfirmEnabled);
        }

        private async Task OnConfirm()
        {
            // Even though ConfirmEnabled guards the button, the command still checks and shows an
            // error dialog when no switch is enabled, leaving the view open.
            var selectedCalendar = Calendars.FirstOrDefault(x => x.Enabled);

            if (selectedCalendar == null)
            {
                var noCalendarError = new AsyncErrorDialogParametersBuilder().AddTitle(GetTranslation("CalendarMissing"));
                await ProcessHUDService.ShowDialogAsync(noCalendarError.Build(), "");
                return;
            }

            await this.AddCalendarEvent(selectedCalendar);
        }

        private void OnToday()
        {
            this.TodaySelected = true;
        }

        private void OnAllWeek()
        {
            this.TheWeekSelected = true;
        }

        private void OnCancel()
        {
            _navigationService.Close(this);
        }

        private async Task AddCalendarEvent(ProfileSettingSwitchViewModel<string> selectedCalendar)
        {
            try
            {
                // When Today is chosen only the single event is written; otherwise, including when
                // neither flag is set, the week list is used.
                IEnumerable<CalendarEventDto> calendarsToLoad = this.TodaySelected ? new List<CalendarEventDto>() { _calendarEvent } : this._calendarEventWeek;
                await _eventService.SetEventsAndDisplayNotification(calendarsToLoad, selectedCalendar.Parameter);
                // The native calendar opens at the event's start date in both modes, and only
                // after the events have been written.
                _nativeAppService.OpenCalendar(_calendarEvent.Start);
            }
            catch (Exception ex)
            {
                // Any failure, including one from opening the native calendar, is shown as a
                // general error carrying the exception message, then logged.
                var error = new Error() { IsGeneralError = true, Message = ex.Message.ToString() };
                var errorDialog = new AsyncErrorDialogParametersBuilder().AddTitle(GetTranslation("AnErrorOccurredDuringAddingNewCalendarEvent")).AddError(error);
                await ProcessHUDService.ShowDialogAsync(errorDialog.Build(), "");
                Logger.Error(ex.Message);
            }
            finally
            {
                // Runs after success and after the error dialog has been awaited, so the view
                // always closes once a write has been attempted.
                OnCancel();
            }
        }

    }
}
