/*
 * Edits the clock-in, clock-out and break times of one timecard day at a time, and saves the whole
 * timecard back through the data context. Prepare takes the timecard, job details and starting day
 * index. OnNavigateToSelectedDay then builds a live item list and a baseline list from the same
 * factory. After each edit, TimelineChanged compares the two lists to set HasUnsavedChanges and
 * reruns validation through the injected validation service; that result gates the Save command
 * and the clear-logged-time button. Save turns the clock items into one paid event and each
 * non-empty break into an unpaid event, then reports success, offline caching, 406, 409 or other
 * errors in dialogs. Closing or changing day with unsaved changes first asks the user to confirm.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.TimeCard.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using Serilog;
using Xamarin.Essentials;

namespace Express.ViewModels.MyJobs
{
    [ScreenName("Edit Hours")]
    public class EditHoursViewModel : BaseViewModel
    {
        private string _officePhone;
        /// <summary>
        /// Baseline built by the same factory call as _items each time the day changes;
        /// UpdateHasUnsavedChanges compares the live list against it.
        /// </summary>
        private MvxObservableCollection<ListItemViewModel> _initialItems = null;
        /// <summary>
        /// Live list bound to the view; besides the clock and break items, it holds the shared
        /// clear button as its last entry.
        /// </summary>
        private MvxObservableCollection<ListItemViewModel> _items = null;
        /// <summary>
        /// Index into TimeCard.Days; CurrentDay, both labels, validation and the save cache key are
        /// all derived from it.
        /// </summary>
        private int _currentPageIndex = 0;
        /// <summary>
        /// Item whose date the picker edits; set by ShowPicker and cleared by DiscardPicker.
        /// </summary>
        private EditShiftItemViewModel _currentShiftItemViewModel = null;
        private bool _pickerVisible = false;
        /// <summary>
        /// Working value of the picker; it reaches the item only through SaveAndDiscardPicker.
        /// </summary>
        private DateTime? _selectedPickerDateTime = null;

        /// <summary>
        /// Created once in Prepare and appended to every new day's list, so the same instance
        /// carries the visibility state across days.
        /// </summary>
        private EditHoursClearButtonViewModel _clearButtonViewModel;

        private readonly IEditHoursItemValidationService _editHoursItemValidationService;
        private bool _isValid;

        public string Title => GetTranslation("EditHours");
        public string SaveText => GetTranslation("Save");
        public string CancelText => GetTranslation("Cancel");
        public string PeriodsSelectionTitle => GetTranslation("SelectTime");
        public string ClearLoggedTimeText => GetTranslation("ClearLoggedTime");

        /// <summary>
        /// The setter subscribes weakly to collection changes. On Remove it detaches
        /// TimelineChanged from the removed items. Every change then re-raises Items and calls
        /// TimelineChanged with null arguments, which passes its ignore filter and forces a
        /// recompute. OnNavigateToSelectedDay writes _items directly, so no subscription is made on
        /// that path.
        /// </summary>
        public MvxObservableCollection<ListItemViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                // The token is held in a property so the weak subscription lives as long as this
                // view model; an MvvmCross weak subscription whose token is dropped can be
                // collected and stop firing.
                ItemsUpdatedToken = _items.WeakSubscribe((s, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (var oldItem in e.OldItems)
                        {
                            ((ListItemViewModel)oldItem).PropertyChanged -= TimelineChanged;
                        }
                    }

                    RaisePropertyChanged(() => Items);
                    TimelineChanged(null, null);
                });

                RaisePropertyChanged(() => Items);
                IsValid = UpdateItemsValidationResult();
            }
        }

        public int CurrentPageIndex
        {
            get => _currentPageIndex;
            set
            {
                // The two label properties are computed from CurrentDay, so they are raised
                // together with the index.
                _currentPageIndex = value;
                RaisePropertyChanged(() => CurrentPageIndex);
                RaisePropertyChanged(() => CurrentDateLabelText);
                RaisePropertyChanged(() => CurrentShiftLabelText);
            }
        }

        public EditShiftItemViewModel CurrentShiftItemViewModel { get => _currentShiftItemViewModel; set => SetProperty(ref _currentShiftItemViewModel, value); }

        public bool PickerVisible { get => _pickerVisible; set => SetProperty(ref _pickerVisible, value); }

        public DateTime? SelectedPickerDateTime { get => _selectedPickerDateTime; set => SetProperty(ref _selectedPickerDateTime, value); }

        /// <summary>
        /// ElementAt throws when the index is outside Days, so Prepare's CurrentDayIndex must be in
        /// range.
        /// </summary>
        public ITimeCardDay CurrentDay => TimeCard.Days.ElementAt(_currentPageIndex);

        public string CurrentDateLabelText => TimeHelpers.TimeCardSummaryDateFormat(CurrentDay.ShiftStart.Value);

        /// <summary>
        /// Shows start and end only when the helper says the day is scheduled; otherwise the label
        /// is empty rather than showing unscheduled times.
        /// </summary>
        public string CurrentShiftLabelText =>
            TimeCardDayHelper.IsScheduled(CurrentDay, JobDetails)
                ? TimeHelpers.DefaultTimeFormat(CurrentDay.ShiftStart.Value) + " - " +
                  TimeHelpers.DefaultTimeFormat(CurrentDay.ShiftEnd.Value)
                : string.Empty;

        /// <summary>
        /// Weeks run Monday to Sunday, matching the Monday-based week start used as the save cache
        /// key, so Sunday and today are hard stops. An assignment end date alone decides the rest.
        /// For example, a Wednesday with the assignment ending Thursday gives true, and ending
        /// Wednesday gives false. Without an end date, the last day on the card is the limit.
        /// </summary>
        public bool CanGoToNextDay
        {
            get
            {
                DateTime currentDateTime = CurrentDay.ShiftStart.Value.Date;

                if (currentDateTime.DayOfWeek == DayOfWeek.Sunday || currentDateTime == DateTime.Today.Date)
                {
                    return false;
                }
                else if (JobDetails.AssignmentEnd != null)
                {
                    return currentDateTime < JobDetails.AssignmentEnd.Value.Date;
                }

                DateTime? lastDayOfWeek = TimeCard.Days.LastOrDefault()?.ShiftStart?.Date;

                if (lastDayOfWeek == null)
                {
                    return false;
                }

                return currentDateTime < lastDayOfWeek;
            }
        }

        public bool CanGoToPreviousDay
        {
            get
            {
                DateTime currentDateTime = CurrentDay.ShiftStart.Value.Date;

                // Monday opens the week, so the arrow never goes earlier than Monday.
                if (CurrentDay.ShiftStart.Value.DayOfWeek == DayOfWeek.Monday)
                {
                    return false;
                }

                // Both conditions are needed to go back. The day must be after the assignment
                // start and after the first day on the timecard.
                return currentDateTime > JobDetails.AssignmentStart.Date && currentDateTime > TimeCard.Days.FirstOrDefault()?.ShiftStart?.Date;
            }
        }

        /// <summary>
        /// Written by UpdateClearLoggedTimeButtonPresence and mirrored into the clear button's
        /// Visible flag.
        /// </summary>
        public bool ClearButtonVissible { get; set; }

        public ITimeCard TimeCard { get; private set; }

        public IAssignedDetailedJob JobDetails { get; private set; }

        /// <summary>
        /// Recomputed by TimelineChanged, reset to false on day navigation and after a successful
        /// save, and set to true directly by RemoveBreak.
        /// </summary>
        public bool HasUnsavedChanges { get; private set; }

        /// <summary>
        /// Date of the day last saved; returned to the caller in EditHoursResult on close.
        /// </summary>
        public DateTime? LastEditedDate { get; private set; }

        /// <summary>
        /// Fallback coordinates for the paid event when the clock-out item has none.
        /// </summary>
        public ICoordinates CurrentLocationCoordinates { get; private set; }

        /// <summary>
        /// Only clock and break items are compared, so the clear button never counts as a change.
        /// Different counts, for example 3 versus 2 after adding a break, mean changed. A null
        /// baseline also counts as changed, because null != n is true. Equal counts go to the
        /// pairwise comparison.
        /// </summary>
        private bool UpdateHasUnsavedChanges()
        {
            bool ShiftTimesWithSwitch(ListItemViewModel v) => v is EditShiftClockInOutViewModel || v is EditShiftBreakViewModel;

            var initialShiftTimesWithSwitch = _initialItems?.Where(ShiftTimesWithSwitch).ToList();
            var actualShiftTimesWithSwitch = _items.Where(ShiftTimesWithSwitch).ToList();

            return initialShiftTimesWithSwitch?.Count != actualShiftTimesWithSwitch.Count || DateForItemsHaveChanged(actualShiftTimesWithSwitch, initialShiftTimesWithSwitch);
        }

        /// <summary>
        /// Compares items by position and needs equal lengths, which the caller's count check
        /// ensures. Only TimeOfDay is compared, so two values with the same clock time on different
        /// dates count as equal.
        /// </summary>
        private static bool DateForItemsHaveChanged(List<ListItemViewModel> actualList, List<ListItemViewModel> initialList)
        {
            for (var i = 0; i < actualList.Count; i++)
            {
                var initialElement = initialList[i];
                var actualElement = actualList[i];

                // A different type at the same position, such as a break where the baseline has
                // clock-out, counts as a change without comparing times.
                if (initialElement.GetType() != actualElement.GetType())
                {
                    return true;
                }

                if (initialElement is EditShiftClockInOutViewModel)
                {
                    var oldTime = ((EditShiftClockInOutViewModel) initialElement).DateTimeItem?.TimeOfDay;
                    var newTime = ((EditShiftClockInOutViewModel) actualElement).DateTimeItem?.TimeOfDay;

                    if (oldTime != newTime)
                    {
                        return true;
                    }
                }

                // A break counts as changed if either its start or its end time differs.
                if (initialElement is EditShiftBreakViewModel initBreak)
                {
                    var actualBreak = (EditShiftBreakViewModel) actualElement;

                    var oldBreakStartTime = initBreak.StartDateTime?.TimeOfDay;
                    var newBreakStartTime = actualBreak.StartDateTime?.TimeOfDay;

                    if (oldBreakStartTime != newBreakStartTime)
                    {
                        return true;
                    }

                    var oldBreakEndTime = initBreak.EndDateTime?.TimeOfDay;
                    var newBreakEndTime = actualBreak.EndDateTime?.TimeOfDay;

                    if (oldBreakEndTime != newBreakEndTime)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private MvxNotifyCollectionChangedEventSubscription ItemsUpdatedToken { get; set; }

        public ICommand CancelCommand { get; }
        public ICommand SaveCommand { get; }

        public ICommand PreviousDayCommand { get; }
        public ICommand NextDayCommand { get; }

        public ICommand ClearLoggedTimeCommand { get; }

        /// <summary>
        /// Each read returns a new command instance.
        /// </summary>
        public ICommand DiscardPickerCommand => new MvxCommand(DiscardPicker);

        public ICommand SaveAndDiscardPickerCommand => new MvxCommand(SaveAndDiscardPicker);

        public EditHoursViewModel(IDataContext dataContext,
                                  ILogger logger,
                                  IAnalyticsService tracker,
                                  ISettingsService settingsService,
                                  IParameterService parameterService,
                                  IProcessHUDService processHUDService,
                                  IMvxNavigationService navigationService,
                                  IEditHoursItemValidationService editHoursItemValidationService)
            : base(dataContext,
                   logger,
                   tracker,
                   settingsService,
                   parameterService,
                   processHUDService,
                   navigationService)
        {
            CancelCommand = new MvxAsyncCommand(GoBack);
            // Save's CanExecute reads IsValid, which every validation pass assigns.
            SaveCommand = new MvxAsyncCommand(Save, () => IsValid);
            PreviousDayCommand = new MvxCommand(GetPreviousDay, () => CanGoToPreviousDay);
            // When a navigation command reports a CanExecute change, the matching Can* property is
            // re-raised so controls bound to it refresh as well.
            PreviousDayCommand.CanExecuteChanged += (sender, args) => RaisePropertyChanged(() => CanGoToPreviousDay);
            NextDayCommand = new MvxCommand(GetNextDay, () => CanGoToNextDay);
            NextDayCommand.CanExecuteChanged += (sender, args) => RaisePropertyChanged(() => CanGoToNextDay);
            ClearLoggedTimeCommand = new MvxCommand(DoClearLoggedTime);

            _editHoursItemValidationService = editHoursItemValidationService;

            PickerVisible = false;
            RaisePropertyChanged(() => PickerVisible);
        }

        /// <summary>
        /// The as-cast means parameters must be EditHoursParameters. TimeCard and JobDetails are
        /// set before CurrentPageIndex because its setter raises labels that read both. The clear
        /// button is created before OnNavigateToSelectedDay, which appends it and writes its
        /// visibility.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var editHoursParameters = parameters as EditHoursParameters;

            TimeCard = editHoursParameters.TimeCard;
            JobDetails = editHoursParameters.JobDetails;

            CurrentPageIndex = editHoursParameters.CurrentDayIndex;
            CurrentLocationCoordinates = editHoursParameters.CurrentLocationCoordinates;
            
            // Kept for the 406 and 409 dialog texts, which include the phone number only when it
            // is non-empty.
            _officePhone = JobDetails.OfficePhone;

            _clearButtonViewModel = CreateClearButtonViewModel();

            OnNavigateToSelectedDay(CurrentPageIndex);
        }

        /// <summary>
        /// Starts hidden and not selectable; visibility then follows whether any time is logged.
        /// </summary>
        private EditHoursClearButtonViewModel CreateClearButtonViewModel()
            => new EditHoursClearButtonViewModel
            {
                Title = ClearLoggedTimeText,
                Enabled = true,
                SelectionCommand = ClearLoggedTimeCommand,
                CanSelect = false,
                CurrentButtonType = ProfileSettingButtonViewModel.ButtonType.RemoveRed,
                Visible = false
            };

        /// <summary>
        /// Routes external closes through GoBack, so they get the same unsaved-changes prompt.
        /// </summary>
        public override async Task<bool> ExternalClose()
        {
            return await GoBack();
        }

        /// <summary>
        /// With unsaved changes it only shows the prompt and returns true at once; the actual close
        /// runs in the Yes handler. Otherwise it closes immediately and returns CloseWithResult's
        /// result.
        /// </summary>
        private async Task<bool> GoBack()
        {
            if (HasUnsavedChanges)
            {
                var confirmationHandler = new EventHandler(async (sender, e) =>
                {
                    ProcessHUDService.HideDialog(_leaveUnsavedChangesDialogId);
                    await CloseWithResult(this, EditHoursParameters.EditHoursRequestCode, new EditHoursResult {EditedDay = LastEditedDate});
                });
                
                GetLeaveUnsavedChangesConfirmation(confirmationHandler);
            }
            else
            {
                return await CloseWithResult(this, EditHoursParameters.EditHoursRequestCode, new EditHoursResult {EditedDay = LastEditedDate});
            }

            return true;
        }

        public bool IsValid
        {
            get => _isValid;
            // Setting the value always raises and refreshes the clear button, even when unchanged,
            // because every validation pass assigns it.
            set
            {
                _isValid = value;
                RaisePropertyChanged(nameof(IsValid));
                UpdateClearLoggedTimeButtonPresence();
            }
        }

        /// <summary>
        /// The button becomes visible as soon as any clock item has a date, or any break has a
        /// start or an end. For example, a lone break start is enough. The loop stops at the first
        /// hit. Items is raised too, so the list row hosting the button refreshes.
        /// </summary>
        private void UpdateClearLoggedTimeButtonPresence()
        {
            var shiftHasValues = false;

            foreach (var item in Items)
            {
                if (item is EditShiftClockInOutViewModel clockInOutItem)
                {
                    if (clockInOutItem.DateHasValue)
                    {
                        shiftHasValues = true;
                    }
                }
                else if (item is EditShiftBreakViewModel breakItem)
                {
                    if (breakItem.HasEndBreak || breakItem.HasStartBreak)
                    {
                        shiftHasValues = true;
                    }
                }

                if (shiftHasValues)
                {
                    break;
                }
            }

            ClearButtonVissible = shiftHasValues;

            _clearButtonViewModel.Visible = ClearButtonVissible;
            _clearButtonViewModel.RaisePropertyChanged(() => _clearButtonViewModel.Visible);
            RaisePropertyChanged(() => Items);
            RaisePropertyChanged(() => ClearButtonVissible);
        }

        private async Task Save()
        {
            try
            {
                // Validation runs again here, so a stale CanExecute state cannot save invalid
                // data.
                IsValid = UpdateItemsValidationResult();

                if (!IsValid)
                {
                    return;
                }

                var events = new List<ITimeCardEvent>();

                // First and last clock items are treated as clock-in and clock-out, the same
                // convention validation uses.
                var clockInTime = Items.FirstOrDefault(i => i is EditShiftClockInOutViewModel) as EditShiftClockInOutViewModel;
                var clockOutTime = Items.LastOrDefault(i => i is EditShiftClockInOutViewModel) as EditShiftClockInOutViewModel;

                // Without a clock-in no paid event is built and only breaks are saved. The paid
                // event takes the clock-out item's coordinates, falling back to the current
                // location.
                if (clockInTime.DateHasValue)
                {
                    var coordinates = clockOutTime.Coordinates ?? CurrentLocationCoordinates;

                    var shiftEvent = new TimeCardEvent
                                     {
                                         EventType = TimeCardEventType.Paid,
                                         TimeCaptureId = clockInTime.TimeCaptureId,
                                         StartTime = clockInTime.DateTimeItem.Value,
                                         EndTime = clockOutTime.DateTimeItem,
                                         Coordinates = coordinates
                                     };

                    events.Add(shiftEvent);
                }

                // Breaks with no times are skipped; the query runs when AddRange enumerates it.
                var breaks = Items.OfType<EditShiftBreakViewModel>()
                                  .Where(e => !e.IsEmpty)
                                  .Select(e => new TimeCardEvent
                                               {
                                                   EventType = TimeCardEventType.Unpaid,
                                                   TimeCaptureId = e.TimeCaptureId,
                                                   StartTime = e.StartDateTime.Value,
                                                   EndTime = e.EndDateTime,
                                                   Coordinates = e.Coordinates
                                               });

                events.AddRange(breaks);

                // Replaces the day's whole event list, then converts and sends the entire
                // timecard, not just this day.
                CurrentDay.Events = events;

                var progressHudDialog = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));

                var updatedTimeCard = new UpdatedTimeCardParams {TimeCard = TimeCardHelper.ToTimeCard(TimeCard)};

                // The cache key is the job key plus the Monday of the shift's week; for example, a
                // Wednesday shift maps to the Monday two days earlier.
                var cacheParams = new TimeCardParams
                                  {
                                      Key = JobDetails.Key,
                                      BeginningOfWeek = CurrentDay.ShiftStart.Value.Date.BeginningOfWeek(DayOfWeek.Monday)
                };
                
                var response = await DataContext.TimeCardService.UpdateTimeCard(updatedTimeCard, cacheParams);

                ProcessHUDService.HideDialog(progressHudDialog);

                await HandleSaveResponse(response, cacheParams);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// An offline cached response counts as success. A 406 means the timecard was already
        /// submitted and a 409 means a conflict; both show an acknowledgement that closes the
        /// screen with RefreshRequired. Any other failure shows an error dialog with diagnostic
        /// data and leaves the screen open.
        /// </summary>
        private async Task HandleSaveResponse(Response response, IEndpointDefinition cacheParams)
        {
            if (response.Succeed || response.Type == ResponseType.Cached)
            {
                var dialogText = GetTranslation("Saved");

                if (response.Type == ResponseType.Cached)
                {
                    dialogText = GetTranslation("YouAreOfflineChangesSavedLocallyYourTimecardWillBeSynced");
                }

                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(dialogText));

                // Cleared before GoBack so the close goes through without the unsaved-changes
                // prompt.
                HasUnsavedChanges = false;
                LastEditedDate = CurrentDay.ShiftStart?.Date;

                await GoBack();
            }
            else if (response.Error?.HttpStatusCode == HttpStatusCode.NotAcceptable)
            {
                var message = GetTranslation("UnableToUpdateTimecard");
                var description = string.IsNullOrEmpty(_officePhone)
                                      ? GetTranslation("TimeCardWasSubmittedOfficePhoneNotAvailable")
                                      : string.Format(GetTranslation("TimeCardWasSubmittedOfficePhoneAvailable"), _officePhone);

                await GetStaleDataAcknowledgement(message, description);
            }
            else if (response.Error?.HttpStatusCode == HttpStatusCode.Conflict)
            {
                var message = GetTranslation("UnableToSaveChanges");
                var description = string.IsNullOrEmpty(_officePhone)
                                      ? GetTranslation("TimecardConflictEditHoursOfficePhoneNotAvailable")
                                      : string.Format(GetTranslation("TimecardConflictEditHoursOfficePhoneAvailable"), _officePhone);

                await GetStaleDataAcknowledgement(message, description);
            }
            else
            {
                // The day's start is read with ElementAtOrDefault and null-conditionals, so the
                // report can still be built when timecard data is incomplete.
                var instabugErrorData = new MyJobsInstabugErrorData(
                    GetScreenName(),
                    response.Error?.ErrorMessage?.Code,
                    response.Error?.ErrorMessage?.CorrelationId,
                    response.Error?.HttpMethod.ToString(),
                    cacheParams.HttpMethod.ToString(),
                    cacheParams.Endpoint,
                    JobDetails.JobCtlNum.ToString(),
                    JobDetails.JobTitle,
                    TimeCard?.Days?.ElementAtOrDefault(CurrentPageIndex)?.ShiftStart?.ToString(),
                    JobDetails.Key);

                await ProcessHUDService.ShowDialogAsync(new AsyncErrorDialogParametersBuilder()
                                                           .AddTitle(GetTranslation("FailedToSaveUpdates"))
                                                           .AddInstabugErrorData(instabugErrorData)
                                                           .AddError(response.Error)
                                                           .Build());
            }
        }

        /// <summary>
        /// Asks for confirmation first; each option closes its own dialog by the id carried on the
        /// DialogOption sender.
        /// </summary>
        private void DoClearLoggedTime()
        {
            void ClearPossibleBreak(object sender, EventArgs args)
            {
                // Removing breaks raises collection changes, which rerun TimelineChanged and
                // validation.
                ClearTimeItems();
                RaisePropertyChanged(() => Items);

                if (sender is DialogOption dialogOption)
                {
                    ProcessHUDService.HideDialog(dialogOption.DialogId);
                }
            }

            void CancelDialog(object sender, EventArgs args)
            {
                if (sender is DialogOption dialogOption)
                {
                    ProcessHUDService.HideDialog(dialogOption.DialogId);
                }
            }

            var deleteOption = new DialogOption(GetTranslation("Confirm"), true);
            deleteOption.SelectionHandler += ClearPossibleBreak;

            var cancelOption = new DialogOption(GetTranslation("Cancel"));
            cancelOption.SelectionHandler += CancelDialog;

            var optionsParameters = new OptionsDialogParameters(GetTranslation("ClearLoggedTime"),
                                                                GetTranslation("ClearLoggedTimeExplanationText"),
                                                                new List<DialogOption>
                                                                    {deleteOption, cancelOption});
            
            ProcessHUDService.ShowDialog(optionsParameters);
        }

        /// <summary>
        /// Walks backwards so removals don't shift indices still to be visited. Clock items are
        /// cleared in place and kept; breaks are removed; the clear button is left untouched.
        /// </summary>
        private void ClearTimeItems()
        {
            for (var i = Items.Count - 1; i >= 0; i--)
            {
                switch (Items[i])
                {
                    case EditShiftClockInOutViewModel clockInOutViewModel:
                        clockInOutViewModel.Clear();
                        break;

                    case EditShiftBreakViewModel breakViewModel:
                        Items.Remove(breakViewModel);
                        break;
                }
            }
        }

        private void GetPreviousDay()
        {
            // Index guard on top of CanGoToPreviousDay, since the method can be reached without
            // the command's check.
            if (_currentPageIndex > 0)
            {
                ChangeDayOrDisplayConfirmation(_currentPageIndex - 1);
            }
        }

        private void GetNextDay()
        {
            if (_currentPageIndex < TimeCard.Days.Count() - 1)
            {
                // Future days are refused even when they exist on the timecard.
                if (TimeCard.Days.ElementAt(_currentPageIndex + 1).ShiftStart.Value.Date <= DateTime.Today.Date)
                {
                    ChangeDayOrDisplayConfirmation(_currentPageIndex + 1);
                }
            }
        }

        private void ChangeDayOrDisplayConfirmation(int dayIndex)
        {
            // The day change is deferred to the Yes handler, so the current edits stay in place if
            // the user declines.
            if (HasUnsavedChanges)
            {
                var confirmationHandler = new EventHandler((sender, e) =>
                {
                    ProcessHUDService.HideDialog(_leaveUnsavedChangesDialogId);
                    OnNavigateToSelectedDay(dayIndex);
                });

                GetLeaveUnsavedChangesConfirmation(confirmationHandler);

                return;
            }

            OnNavigateToSelectedDay(dayIndex);
        }


        /// <summary>
        /// CurrentPageIndex is set first, so the factory calls, which receive this view model, see
        /// the new day. Both lists come from the same factory for that day, so they start equal and
        /// HasUnsavedChanges starts false.
        /// </summary>
        private void OnNavigateToSelectedDay(int dayIndex)
        {
            HasUnsavedChanges = false;
            CurrentPageIndex = dayIndex;

            _items = EditHoursViewModelItemsFactory.CreateObservableItemCollection(this);
            _initialItems = EditHoursViewModelItemsFactory.CreateObservableItemCollection(this);

            _items.Add(_clearButtonViewModel);

            // The arrows depend on the current day, so both are re-raised after switching.
            RaisePropertyChanged(() => CanGoToPreviousDay);
            RaisePropertyChanged(() => CanGoToNextDay);

            UpdateClearLoggedTimeButtonPresence();
        }

        /// <summary>
        /// Inserts after the last existing break, or at index 1 when there is none. For example, in
        /// [clockIn, break, break, clockOut, clear] the new break lands at index 3, before
        /// clock-out.
        /// </summary>
        public void AddBreak(EditShiftBreakViewModel breakEvent)
        {
            var index = 0;
            var currentBreak = _items.OfType<EditShiftBreakViewModel>().LastOrDefault();

            if (currentBreak != null)
            {
                index = _items.IndexOf(currentBreak);
            }

            Items.Insert(index + 1, breakEvent);
        }

        public void RemoveBreak(EditShiftBreakViewModel breakEvent)
        {
            Items.Remove(breakEvent);
            // Set directly rather than recomputed; the collection change also triggers
            // TimelineChanged.
            HasUnsavedChanges = true;
            IsValid = UpdateItemsValidationResult();
        }

        public void ShowPicker(EditShiftItemViewModel selectedViewModel)
        {
            CurrentShiftItemViewModel = selectedViewModel;
            // Seeds the picker with the item's current value through its getter delegate.
            SelectedPickerDateTime = CurrentShiftItemViewModel.GetDateSelector.Invoke();
            PickerVisible = true;
        }

        private void DiscardPicker()
        {
            PickerVisible = false;
            CurrentShiftItemViewModel = null;
        }

        private void SaveAndDiscardPicker()
        {
            // A null selection leaves the item unchanged; the picker closes either way.
            if (SelectedPickerDateTime != null)
            {
                CurrentShiftItemViewModel.UpdateDateSelector.Invoke(SelectedPickerDateTime.Value);
            }

            DiscardPicker();
        }


        /// <summary>
        /// Matched against PropertyChangedEventArgs.PropertyName; any property that validation
        /// itself writes must be listed here.
        /// </summary>
        private static readonly string[] _ignoredPropertiesValidation =
        {
            "ValidationError",
            nameof(IsValid),
            nameof(IEditHoursItemValidator.IsFieldValid),
            nameof(IEditShiftDateTimeViewModel.IsNextDay),
            nameof(EditShiftBreakViewModel.IsStartNextDay),
            nameof(EditShiftBreakViewModel.IsEndNextDay),
            nameof(EditShiftBreakViewModel.ValidationResults),
            nameof(EditShiftBreakViewModel.IsStartFieldValid),
            nameof(EditShiftBreakViewModel.IsEndFieldValid)
        };

        public void TimelineChanged(object sender, PropertyChangedEventArgs e)
        {
            //This method determines wether there are unsaved after each time they are modified, added or removed with its corresponding validations
            
            //First is checked if the property changed is a property to by ignored which are the ones used for validation, this is done to avoid an infinite loop which causes a stack overflow exception
            
            var property = e?.PropertyName;
            // A null name, as sent from collection changes, is not filtered and always leads to a
            // recompute.
            if (!property.IsNullOrEmpty() && _ignoredPropertiesValidation.Contains(property))
            {
                return;
            }
            
            //If the property changed is not a validation property, hence by time change or datetime change or clear time or any time addition or deletion, determines if there are unsaved changes
            HasUnsavedChanges = UpdateHasUnsavedChanges();
            // HasUnsavedChanges is an auto-property, so its change is raised by hand.
            RaisePropertyChanged(() => HasUnsavedChanges);
            
            IsValid = UpdateItemsValidationResult();
        }

        /// <summary>
        /// Static, so the dialog id is shared by all instances; the Yes handlers and the cancel
        /// handler hide the dialog by this id.
        /// </summary>
        private static string _leaveUnsavedChangesDialogId;

        private void GetLeaveUnsavedChangesConfirmation(EventHandler confirmHandler)
        {
            var yesOption = new DialogOption(GetTranslation("Yes"));
            yesOption.SelectionHandler += confirmHandler;
            // No is the option flagged true; both it and the dialog's own cancel callback just
            // hide the prompt.
            var noOption = new DialogOption(GetTranslation("No"), true);
            noOption.SelectionHandler += OptionsDialog_Cancelation;

            var gpsInactiveDialog = new OptionsDialogParameters(GetTranslation("UnsavedChanges"),
                GetTranslation("AreYouSureLeavingPageWithoutSavingChanges"),
                new List<DialogOption> { yesOption, noOption },
                OptionsDialog_Cancelation);

            _leaveUnsavedChangesDialogId = ProcessHUDService.ShowDialog(gpsInactiveDialog);
        }

        private void OptionsDialog_Cancelation(object sender, EventArgs args)
        {
            ProcessHUDService.HideDialog(_leaveUnsavedChangesDialogId);
        }

        private static string _confirmStaleDataDialogId;

        /// <summary>
        /// Dismissing the dialog runs StaleData_Confirmation, which closes the screen and asks the
        /// caller to refresh.
        /// </summary>
        private async Task GetStaleDataAcknowledgement(string title, string message)
        {
            var confirmAcknowledgementDialog = new AsyncErrorDialogParametersBuilder()
                                               .AddTitle(title)
                                               .AddMessage(message)
                                               .Build();

            confirmAcknowledgementDialog.DismissHandler += StaleData_Confirmation;
            confirmAcknowledgementDialog.Type = DialogState.Dismiss;
            
            await ProcessHUDService.ShowDialogAsync(confirmAcknowledgementDialog, _confirmStaleDataDialogId);
        }

        /// <summary>
        /// An event handler, hence async void; the close result carries RefreshRequired so the
        /// caller reloads the stale timecard.
        /// </summary>
        private async void StaleData_Confirmation(object sender, EventArgs args)
        {
            await CloseWithResult(this, EditHoursParameters.EditHoursRequestCode, new EditHoursResult {EditedDay = LastEditedDate, RefreshRequired = true});
        }

        /// <summary>
        /// Works on the list returned by the service, with reference dates adjusted. First() and
        /// Last() throw if that list has no clock items. Clock-in is checked against clock-out, and
        /// clock-out on its own. If either fails, breaks are not validated and false is returned.
        /// Otherwise each break is validated against the whole list, and the result is true only
        /// when every item is valid.
        /// </summary>
        private bool UpdateItemsValidationResult()
        {
            var items = _editHoursItemValidationService.GetItemsWithAdjustedReferenceDateTime(Items);
            
            var clockInItem = items.OfType<EditShiftClockInOutViewModel>().First();
            var clockOutItem = items.OfType<EditShiftClockInOutViewModel>().Last();

            clockInItem.ValidationResults = new MvxObservableCollection<ValidationResult>(_editHoursItemValidationService.ValidateClockIn(clockInItem, clockOutItem, TimeCard, JobDetails, CurrentPageIndex));
            clockOutItem.ValidationResults = new MvxObservableCollection<ValidationResult>(_editHoursItemValidationService.ValidateClockOut(clockOutItem, TimeCard, JobDetails, CurrentPageIndex));

            // Clock-out stays disabled until clock-in has a value.
            clockOutItem.IsEnabled = clockInItem.DateHasValue;

            if (!clockInItem.IsValid || !clockOutItem.IsValid)
            {
                return false;
            }

            var validationItems = new List<EditShiftItemViewModel> {clockInItem};

            foreach (var itemBreak in items.OfType<EditShiftBreakViewModel>())
            {
                itemBreak.ValidationResults = new MvxObservableCollection<ValidationResult>(_editHoursItemValidationService.ValidateBreak(items, itemBreak));
                validationItems.Add(itemBreak);
            }


            validationItems.Add(clockOutItem);

            return validationItems.All(i => i.IsValid);
        }
    }
}
