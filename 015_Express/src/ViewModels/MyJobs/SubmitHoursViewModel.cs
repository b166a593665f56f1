/*
 * Shows one week's hours and status day by day and lets the user submit the timecard. Prepare
 * receives a week summary and timecard that were already fetched, and InitializeFromResponse turns
 * them into row view models, a total, a status label and the submit button visibility. FetchData
 * repeats that with fresh data when the screen is returned to. Submit asks for confirmation, posts
 * the week and closes with a SubmitHoursResult that the opener reads. In unsubmitted mode, tapping
 * a row opens the job schedule for that day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Splat;

namespace Express.ViewModels.MyJobs
{
    [ScreenName("Submit Timecard")]
    public class SubmitHoursViewModel : BaseViewModel
    {
        private IWeekSummary _weekSummary;
        private ITimeCard _timeCard;
        private string _currentStatusLabelText;
        private IEnumerable<SubmitHoursDateSummaryViewModel> _items;
        private string _totalWorkedHours;
        private bool _showCarryOverHoursText;
        private bool _hideSubmitButton;
        private string _message;
        private DateTime _beginningOfWeek;
        private DateTime? _submitDate;
        private string _key;
        private string _jobTitle;
        private int _jobCtlNum;
        private string _officePhone;
        private bool _isTimeCardInViewMode;
        private bool _existActiveDay;
        private string _keyForTimecard;

        public string ViewTitle => GetTranslation(TranslationKeys.SubmitTimecard);
        public string SubmitButtonTitle => GetTranslation(TranslationKeys.SubmitTimecard);
        public string CancelText => GetTranslation(TranslationKeys.Cancel);

        /// <summary>
        /// The unsubmitted layout heads the column with a plain date label instead of the
        /// worked-date label.
        /// </summary>
        public string DateWorkedLabelText => OpenedAsUnsubmitted ? GetTranslation(TranslationKeys.Date) : GetTranslation(TranslationKeys.DateWorked);
        public string HoursWorkedLabelText => GetTranslation(TranslationKeys.HoursWorked);
        public string TotalLabelText => GetTranslation(TranslationKeys.Total);
        public string CarryOverHoursText => GetTranslation(TranslationKeys.AnyHoursWorkedAfterMidnightSundayWillBePaidInTheFollowingPayPeriod);
        
        public bool OpenedAsUnsubmitted { get; set; }
        public bool IsActiveAssignment { get; set; }
        public string CurrentStatusLabelText
        {
            get => _currentStatusLabelText;
            set => SetProperty(ref _currentStatusLabelText, value);
        }

        public IEnumerable<SubmitHoursDateSummaryViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        public string TotalWorkedHours
        {
            get => _totalWorkedHours;
            set
            {
                _totalWorkedHours = value;
                RaisePropertyChanged(() => TotalWorkedHours);
            }
        }

        public bool ShowCarryOverHoursText
        {
            get => _showCarryOverHoursText;
            set
            {
                _showCarryOverHoursText = value;
                RaisePropertyChanged(() => ShowCarryOverHoursText);
            }
        }

        public bool HideSubmitButton
        {
            get => _hideSubmitButton;
            set => SetProperty(ref _hideSubmitButton, value);
        }

        public bool IsTimeCardInViewMode
        {
            get => _isTimeCardInViewMode;
            set
            {
                _isTimeCardInViewMode = value;
                RaisePropertyChanged(() => IsTimeCardInViewMode);
                // The status label and its colour are re-announced because both are shown
                // according to the view mode.
                RaisePropertyChanged(() => CurrentStatusLabelText);
                RaisePropertyChanged(() => StatusColor);
            }
        }

        /// <summary>
        /// Green when the timecard counts as submitted, grey otherwise.
        /// </summary>
        public SplatColor StatusColor => IsTimeCardInViewMode ? ExpressColor.TimeCardGreen() : ExpressColor.TimeCardGray();

        public ICommand CancelCommand { get; }
        public ICommand SubmitCommand { get; }
        public ICommand NavigateToMyJobScheduleCommand
        {
            get
            {
                // Rows can be tapped only in unsubmitted mode.
                return new MvxAsyncCommand<SubmitHoursDateSummaryViewModel>(NavigateToMyJobSchedule, (model) => OpenedAsUnsubmitted );
            }
        }

        public SubmitHoursViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService,IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService)
            :base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            CancelCommand = new MvxAsyncCommand(Cancel);
            SubmitCommand = new MvxAsyncCommand(Submit);
        }

        public override void Prepare(object parameters)
        {
            // Any other parameter type leaves the screen empty.
            if (!(parameters is SubmitHoursParameters submitHoursParameters))
            {
                return;
            }

            _weekSummary = submitHoursParameters.WeekSummary;
            _timeCard = submitHoursParameters.TimeCard;
            _keyForTimecard = submitHoursParameters.KeyForTimecard;
            _beginningOfWeek = submitHoursParameters.BeginningOfWeek;
            _key = submitHoursParameters.Key;
            _jobTitle = submitHoursParameters.JobTitle;
            _officePhone = submitHoursParameters.OfficePhone;
            _jobCtlNum = submitHoursParameters.JobCtlNum;
            _submitDate = submitHoursParameters.SubmitDate;
            _existActiveDay = submitHoursParameters.ExistActiveDay;
            OpenedAsUnsubmitted = submitHoursParameters.OpenedAsUnsubmitted;
            IsActiveAssignment = submitHoursParameters.IsActiveAssignment;
            // Both WeekSummary and TimeCard must be non-null, since initialisation reads them
            // straight away.
            InitializeFromResponse();
        }

        protected override async Task UpdateDataOnReturn()
        {
            // Reloads so that edits made on screens opened from here show up when the user comes
            // back.
            await FetchData();
        }

        public override async Task<bool> ExternalClose()
        {
            // Closing from outside reports no refresh and no submission.
            return await Cancel();
        }

        private async Task FetchData()
        {
            try
            {
                var processId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(TranslationKeys.Loading)));

                // Both requests start together and are awaited together; the spinner is hidden
                // only after both finish.
                var weekSummaryResponseTask = DataContext.TimesheetService.GetTimesheetWeekSummary(_keyForTimecard, _beginningOfWeek, CachedRequestMode.Auto);
                var timeSheetResponseTask = DataContext.TimeCardService.GetTimeCard(new TimeCardParams { Key = _keyForTimecard, BeginningOfWeek = _beginningOfWeek }, CachedRequestMode.Auto);

                await Task.WhenAll(timeSheetResponseTask, weekSummaryResponseTask);

                ProcessHUDService.HideDialog(processId);

                // There are three outcomes: both responses hold values, an error was reported, or
                // neither holds a value and no error came back.
                if(DtoExtensions.ResponsesContainValue(out Error error, weekSummaryResponseTask.Result, timeSheetResponseTask.Result))
                {
                    _weekSummary = weekSummaryResponseTask.Result.Value;
                    _timeCard = timeSheetResponseTask.Result.Value;
                    InitializeFromResponse();
                }
                else if (error != null)
                {
                    // A 412 Precondition Failed response is shown as cannot-submit; any other
                    // status is shown as a request failure.
                    var errorMessage = error.HttpStatusCode == System.Net.HttpStatusCode.PreconditionFailed
                        ? GetTranslation(TranslationKeys.CannotSubmitTimesheet)
                        : GetTranslation(TranslationKeys.RequestFailed);

                    var errorDialogBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddMessage(errorMessage)
                        .AddError(error);

                    await ProcessHUDService.ShowDialogAsync(errorDialogBuilder.Build());
                }
                else
                {
                    // Without an error object, the generic dialog is shown and is not awaited.
                    ProcessHUDService.ShowDialog(new DialogParameters
                    {
                        Title = GetTranslation(TranslationKeys.CannotSubmitTimesheet),
                        Type = DialogState.Error,
                    });
                }
            }
            catch(Exception ex)
            {
                await HandleUnhandledServiceException(ex);                
            }            
        }

        /// <summary>
        /// Order matters: ShowCarryOverHoursText must be set before CreateItems reads it, and Items
        /// must exist before HideSubmitButton inspects the rows.
        /// </summary>
        private void InitializeFromResponse()
        {
            _message = _weekSummary.Message;
            ShowCarryOverHoursText = _timeCard.Days.Any(d => d.NextWeekCarryOverHours > 0 );
            IsTimeCardInViewMode = TimeCardHelper.IsTimeCardSubmitted(_timeCard);
            // Example: days of 8, 7.5 and 0 hours sum to 15.5, shown as "15.50". The 0.0M seed
            // makes an empty week total 0.
            var totalWorkedHours = _weekSummary.Days.Select(d => d.HoursWorked).Aggregate(0.0M, (acc, h) => acc + h);
            TotalWorkedHours = totalWorkedHours.ToString("F");
            CreateItems();
            // Submission is hidden in any of these cases: the timecard is already submitted, the
            // opener flagged a Complete-status day, the total is zero or negative, or any row is
            // clocked in without a clock-out.
            HideSubmitButton = IsTimeCardInViewMode || _existActiveDay || totalWorkedHours <= 0 || Items.Any(i => i.HasIncompleteTimeEntry);
            SetTimecardStatus();
        }

        private void SetTimecardStatus()
        {
            // Precedence is Submitted, then Approved, then Removed, otherwise Unsubmitted; a week
            // with one submitted day and one approved day shows Submitted.
            if (_timeCard.Days.Any(d => d.Status == Express.MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardDayStatus.Submitted))
            {
                CurrentStatusLabelText = GetTimecardStatusString(TimecardStatus.Submitted);
                return;
            }
            if (_timeCard.Days.Any(x => x.Status == Express.MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardDayStatus.Approved))
            {
                CurrentStatusLabelText = GetTimecardStatusString(TimecardStatus.Approved);
                return;
            }
            if (_timeCard.Days.Any(x => x.Status == Express.MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardDayStatus.Removed))
            {
                CurrentStatusLabelText = GetTimecardStatusString(TimecardStatus.Removed);
                return;
            }

            CurrentStatusLabelText = GetTimecardStatusString(TimecardStatus.Unsubmitted);
        }

        private string GetTimecardStatusString(TimecardStatus timecardStatus)
        {
            // Unknown, PayDateSet and any unlisted value fall through to an empty label.
            switch (timecardStatus)
            {
                case TimecardStatus.Unknown:
                    break;
                case TimecardStatus.Submitted:
                    // With a submit date the label gets two spaces and the short date; without one
                    // it is only the translated word.
                    return GetTranslation(TranslationKeys.Submitted) + (_submitDate != null ? "  " + TimeHelpers.ShortMonthDayYearDateFormat(_submitDate.GetValueOrDefault()) : "");
                case TimecardStatus.Approved:
                    return GetTranslation(TranslationKeys.Approved);
                case TimecardStatus.PayDateSet:
                    break;
                case TimecardStatus.Unsubmitted:
                    return GetTranslation(TranslationKeys.Unsubmitted);
                case TimecardStatus.Removed:
                    return GetTranslation(TranslationKeys.Removed);
                default:
                    break;
            }

            return string.Empty;
        }

        private void CreateItems()
        {
            // Translated once and shared by every row.
            string ClockedInIncompleteText = GetTranslation(TranslationKeys.ClockedInIncomplete);

            var items = new List<SubmitHoursDateSummaryViewModel>();

            // Every summary day needs a ShiftStart, since reading .Value on a null one throws
            // InvalidOperationException.
            foreach (var weekDay in _weekSummary.Days.OrderBy(d => d.ShiftStart.Value.Date))
            {
                // Only a Sunday row is marked as carry-over, and only when some timecard day has
                // hours carried into next week.
                var isCarryOverDay = weekDay.ShiftStart.Value.DayOfWeek == System.DayOfWeek.Sunday && ShowCarryOverHoursText;
                var hoursWorked = weekDay.HoursWorked;

                var item = new SubmitHoursDateSummaryViewModel(weekDay, hoursWorked)
                {
                    HasCarryOverHours = isCarryOverDay,
                    ClockedInIncompleteText = ClockedInIncompleteText
                    
                };

                items.Add(item);
            }
            
            Items = items;

            //same days should be in same order
            var orderedCardDays = _timeCard.Days.OrderBy(d => d.ShiftStart.Value.Date).ToList();

            // Rows and timecard days are paired by position after both are sorted by date. The
            // timecard must not have more days than the summary, or ElementAt throws. Extra
            // summary rows keep their default flags and empty work time.
            for (int i = 0; i < orderedCardDays.Count(); i++)
            {
                var viewModel = Items.ElementAt(i);
                var day = orderedCardDays.ElementAt(i);
                viewModel.BreakTimeActive = TimeCardDayHelper.IsOnBreak(day);
                viewModel.HasClockIn = TimeCardDayHelper.HasClockIn(day);
                viewModel.HasClockOut = TimeCardDayHelper.HasClockOut(day);
                viewModel.Status = day.Status;
                viewModel.WorkTime = WorkTimeForDay(day.Events);
                // Rows are editable only in unsubmitted mode.
                viewModel.IsEditable = OpenedAsUnsubmitted;
            }
        }      

        private string WorkTimeForDay(IList<ITimeCardEvent> dayEvents)
        {
            // A day with no events shows a translated no-logged-time text in unsubmitted mode and
            // an empty cell otherwise.
            if (OpenedAsUnsubmitted && (dayEvents == null || !dayEvents.Any()))
            {
                return GetTranslation(TranslationKeys.NoLoggedTime);
            }

            if(dayEvents == null || !dayEvents.Any())
            {
                return string.Empty;
            }

            // Only the first Paid event is shown; a day without one shows nothing.
            var shiftEvent = dayEvents.FirstOrDefault(x => x.EventType == Express.MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardEventType.Paid);
            if(shiftEvent == null)
            {
                return string.Empty;
            }

            string start = shiftEvent.StartTime.DefaultTimeFormat();
            string closingDash = " - ";
            // A missing end time leaves the text ending in "start - ", with nothing after the
            // dash.
            string endTime = shiftEvent.EndTime?.DefaultTimeFormat();

            return $"{start}{closingDash}{endTime}";          
        }

        private async Task<bool> Cancel()
        {
            // Both flags false tell the opener not to refresh and not to announce a submission.
            return await CloseWithResult(this, SubmitHoursParameters.SubmitHoursRequestCode, new SubmitHoursResult{ ShouldRefresh = false, IsTimecardSubmitted = false});
        }

        private async Task Submit()
        {
            try
            {
                // The confirmation screen shows the message taken from the week summary; declining
                // it does nothing further.
                var dialogParameters = new ConfirmTimesheetParameters()
                {
                    Message = _message
                };

                var isConfirmed = await ShowViewModelWithResultAndCustomParameters<ConfirmTimesheetViewModel, bool>(ConfirmTimesheetParameters.ConfirmTimesheetRequestCode, dialogParameters);
 
                if (isConfirmed)
                {
                    // The attestation id from the week summary is sent along with the week start
                    // and the timecard key.
                    var parameters = new SubmitWeekParams
                    {
                        AttestationId = _weekSummary.AttestationId,
                        BeginningOfWeek = _beginningOfWeek,
                        Key = _keyForTimecard,
                    };

                    var processId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(TranslationKeys.Loading)));
                    var response = await DataContext.TimesheetService.SubmitTimesheetWeek(parameters);

                    ProcessHUDService.HideDialog(processId);

                    if (response.Succeed)
                    {
                        // On success the submission is tracked, listeners are asked to refresh the
                        // unsubmitted badge, and the screen closes reporting both a refresh and a
                        // submission.
                        Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.TimecardSubmitted);
                        UpdateUnsubmittedTimecardsBadge();
                        CloseWithResult(this, SubmitHoursParameters.SubmitHoursRequestCode, new SubmitHoursResult{ ShouldRefresh = true, IsTimecardSubmitted = true});
                    }
                    else if (response.Error?.HttpStatusCode == System.Net.HttpStatusCode.NotAcceptable)
                    {

                        // A 406 Not Acceptable response is explained with the office phone when
                        // one is known. The screen then closes asking for a refresh without
                        // reporting a submission.
                        var officePhoneString = string.IsNullOrEmpty(_officePhone) ?
                            GetTranslation(TranslationKeys.TimeCardWasSubmittedOfficePhoneNotAvailable)
                            : string.Format(GetTranslation(TranslationKeys.TimeCardWasSubmittedOfficePhoneAvailable),_officePhone);

                        var timeCardErrorDialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                                                                        .AddTitle(GetTranslation(TranslationKeys.UnableToUpdateTimecard))
                                                                        .AddMessage(officePhoneString);

                        await ProcessHUDService.ShowDialogAsync(timeCardErrorDialogParametersBuilder.Build());
                        CloseWithResult(this, SubmitHoursParameters.SubmitHoursRequestCode, new SubmitHoursResult { ShouldRefresh = true, IsTimecardSubmitted = false });
                    }
                    else
                    {
                        // Any other failure keeps the screen open and attaches an error report
                        // whose period runs from the week start to seven days later.
                        var instabugRequestData = new MyJobsInstabugErrorData(GetScreenName(), 
                                                                                response.Error?.ErrorMessage?.Code,
                                                                                response.Error?.ErrorMessage?.CorrelationId,
                                                                                response.Error?.HttpMethod.ToString(),
                                                                                parameters.HttpMethod.ToString(), 
                                                                                parameters.Endpoint,
                                                                                _jobCtlNum.ToString(),
                                                                                _jobTitle,
                                                                                _beginningOfWeek.ToString() + " to " + _beginningOfWeek.AddDays(7).ToString(),
                                                                                _key);

                        var timeCardErrorDialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                                                                    .AddTitle(GetTranslation(TranslationKeys.FailedToSubmitTimeCard))
                                                                    .AddError(response.Error)
                                                                    .AddInstabugErrorData(instabugRequestData);

                        await ProcessHUDService.ShowDialogAsync(timeCardErrorDialogParametersBuilder.Build());
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }


        private void UpdateUnsubmittedTimecardsBadge()
        {
            // The badge refresh message carries this view model as its sender.
            MessengerService.Publish(new RefreshUnsubmittedTimecardsBadgeMessage(this)); 
        }

        public async Task NavigateToMyJobSchedule(SubmitHoursDateSummaryViewModel summaryViewModel)
        {
            try
            {
                var processId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(TranslationKeys.Loading)));
                var timesheetDate = _beginningOfWeek;

                // The job is read in cached mode and used to build the job screen parameters.
                var response = await DataContext.MyJobsService.GetMyJob(_keyForTimecard, CachedRequestMode.Cached);
                if (DtoExtensions.ResponsesContainValue(out Error error, response))
                {
                    // The job screen opens on the schedule tab in unsubmitted-timecard mode, with
                    // this screen's timecard. It starts on the row's shift date, or on the week
                    // start when the row has none. The spinner id travels in DialogToHideId, and
                    // this method does not hide the spinner when the job is found.
                    var viewParameters = new MyJobParameters()
                    {
                        InitialJobState = MyJobState.JobSchedule,
                        Job = response.Value,
                        SelectedDate = summaryViewModel.ShiftStart == null ? timesheetDate : summaryViewModel.ShiftStart.Value,
                        TimeCard = _timeCard,
                        DialogToHideId = processId,
                        MyJobMode = MyJobMode.AsUnSubmittedTimecardView,
                        IsActiveAssignment = IsActiveAssignment
                        };

                    await ShowViewModelWithCustomParameters<MyJobViewModel>(viewParameters);
                }
                else if (error != null)
                {
                    var errorDialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                       .AddTitle(GetTranslation(TranslationKeys.RequestFailed))
                       .AddError(error);

                    await ProcessHUDService.ShowDialogAsync(errorDialogParametersBuilder.Build());
                }
                else
                {
                    ProcessHUDService.ShowDialog(new DialogParameters
                    {
                        Title = GetTranslation(TranslationKeys.RequestFailed),
                        Type = DialogState.Error,
                    });
                }
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }            
        }
    }
}
