/*
 * Drives the job screen for an assigned job, which switches between details, schedule and location
 * tabs, and also the interview variant, which shows interview details and schedule. Prepare copies
 * the navigation parameters into shared fields: job, timecard, selected date, overtime text and
 * mode. The child view model setters later pass those fields to their children, so Prepare must
 * run before those setters. Which tabs are enabled comes from feature settings, reloaded on
 * UpdateData and on feature-settings messages, and the visible tab is moved onto an enabled one
 * when needed. The schedule child's commands call back here to edit hours or to open the week
 * submission screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Interfaces.Timesheet;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.TimeCard;
using Express.MobileApi.Dto.Parameters.Timesheet;
using Express.Services;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Serilog;
using Express.MobileApi.Dto.Interfaces.Interviews;
using Express.ViewModels;

namespace Express.ViewModels.MyJobs
{
    /// <summary>
    /// Carries what a caller passes to open the job screen for an assigned job. Prepare reads the
    /// mode, initial tab, selected date, job, timecard, overtime text and active-assignment flag
    /// from it.
    /// </summary>
    public class MyJobParameters : BaseDialogToHideParameters
    {
        public MyJobState InitialJobState { get; set; }
        public IAssignedDetailedJob Job { get; set; }
        public ITimeCard TimeCard { get; set; }
        public DateTime SelectedDate { get; set; }
        public string OvertimePolicy { get; set; }
        public MyJobMode MyJobMode { get; set; }
        public bool OpenedAsUnsubmitted { get; set; }
        public bool IsActiveAssignment { get; set; }
    }

    /// <summary>
    /// Opens the same screen for an interview. MyJobMode defaults to interview view, which turns
    /// off the location tab and routes the details tab to the interview details child.
    /// </summary>
    public class InterviewParameters: BaseDialogToHideParameters
    {
        public MyJobState InitialJobState { get; set; }
        public IInterviewWithDetails InterviewDetails;
        public MyJobMode MyJobMode = MyJobMode.AsInterviewView;
    }

    /// <summary>
    /// One class serves both job and interview modes. MyJobMode decides which details child is
    /// activated and whether location can be enabled, and the unsubmitted-timecard mode changes how
    /// the details and location tabs and the submit button behave.
    /// </summary>
    [ScreenName("My Job")]
    public class MyJobViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for the selected tab. Prepare writes it directly, bypassing the setter, so
        /// no child is activated until OnActivated runs.
        /// </summary>
        private MyJobState _jobViewState;
        private bool _detailsEnabled;
        private bool _scheduleEnabled;
        private bool _locationEnabled;
        private IAssignedDetailedJob _jobDetails;
        private IInterviewWithDetails _interviewDetails;
        private ITimeCard _timeCard;
        private MyJobInterviewDetailsViewModel _myJobInterviewDetailsViewModel;
        private MyJobDetailsViewModel _myJobDetailsViewModel;
        private MyJobScheduleViewModel _myJobScheduleViewModel;
        private MyJobMapItemViewModel _myJobMapItemViewModel;
        private readonly IMapNavigationService _mapNavigationService;
        private readonly IFeatureSettingsService _featureSettingsService;
        private readonly ILocationService _locationService;
        private MvxSubscriptionToken _directionsActionToken;
        private DateTime _selectedDate;
        private string _scheduleDetail;

        public string DetailsButtonTitle => GetTranslation("Details");
        public string ScheduleButtonTitle => GetTranslation("Schedule");
        public string LocationButtonTitle => GetTranslation("Location");

        public MyJobViewModel(IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IMapNavigationService mapNavigationService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IFeatureSettingsService featureSettingsService,
            ILocationService locationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {

            // Each tab command's CanExecute reads the matching enabled flag, so the tab buttons
            // follow whatever ReloadTabsState decides. Details stays the starting tab unless
            // Prepare sets another.
            GoBackCommand = new MvxCommand(GoBack);
            DetailsCommand = new MvxCommand(() =>
            {
                UpdateSelection(MyJobState.JobDetails);
            }, () => DetailsEnabled);
            ScheduleCommand = new MvxCommand(() =>
            {
                UpdateSelection(MyJobState.JobSchedule);
            }, () => ScheduleEnabled);
            LocationCommand = new MvxCommand(() =>
            {
                UpdateSelection(MyJobState.JobLocation);
            }, () => LocationEnabled);

            _featureSettingsService = featureSettingsService;
            _jobViewState = MyJobState.JobDetails;
            _mapNavigationService = mapNavigationService;
            _locationService = locationService;
        }

        public ICommand GoBackCommand { get; }
        public ICommand DetailsCommand { get; set; }
        public ICommand ScheduleCommand { get; set; }
        public ICommand LocationCommand { get; set; }
        /// <summary>
        /// Full job address including the name, used as the destination label for map directions;
        /// it reads the job, so it needs JobDetails to be set.
        /// </summary>
        private string FullCompanyAddressWithName => _jobDetails.GetFullJobAddressString(true);

        public string NavigationBarTitle { get; set; }
        public string NavigationBarCompanyName { get; set; }

        public ICoordinates JobCoordinates
        {
            get
            {
                // When the job has no coordinates, a fixed fallback point is used, so the maps
                // call always receives some location.
                return JobDetails.Coordinates ?? new Coordinates { Latitude = 35.5051016, Longitude = -97.6944157 };
            }
        }

        public MyJobState JobViewState
        {
            get => _jobViewState;
            set
            {
                // Reselecting the current tab does nothing, so its child is not deactivated and
                // then activated again.
                if (_jobViewState == value)
                    return;

                //deactivate the previous job view
                if (JobViewState == MyJobState.JobDetails)
                    DeactivateDetails();
                else if (JobViewState == MyJobState.JobSchedule)
                    MyJobScheduleViewModel.OnDeactivated();

                // The field is written only after the old child is deactivated, because the checks
                // above read the previous tab through the getter. The location tab has no child
                // lifecycle calls; only details and schedule are activated and deactivated.
                _jobViewState = value;

                RaisePropertyChanged(() => JobViewState);
                // Calendar icon visibility depends on the tab, so it is re-announced with every
                // tab change.
                RaisePropertyChanged(() => ShowAddToCalendarIcon);

                //activate the new job view
                if (JobViewState == MyJobState.JobDetails)
                    ActivateDetails();
                else if (JobViewState == MyJobState.JobSchedule)
                    MyJobScheduleViewModel.OnActivated();
            }
        }

        /// <summary>
        /// Raising a change for DetailsCommand as well as for the flag lets bound buttons requery
        /// CanExecute, which reads this flag. The schedule and location flags below follow the same
        /// pattern.
        /// </summary>
        public bool DetailsEnabled
        {
            get => _detailsEnabled;
            set
            {
                _detailsEnabled = value;
                RaisePropertyChanged(() => DetailsCommand);
                RaisePropertyChanged(() => DetailsEnabled);
            }
        }

        public bool ScheduleEnabled
        {
            get => _scheduleEnabled;
            set
            {
                _scheduleEnabled = value;
                RaisePropertyChanged(() => ScheduleCommand);
                RaisePropertyChanged(() => ScheduleEnabled);
            }
        }

        public bool LocationEnabled
        {
            get => _locationEnabled;
            set
            {
                _locationEnabled = value;
                RaisePropertyChanged(() => LocationCommand);
                RaisePropertyChanged(() => LocationEnabled);
            }
        }

        public IAssignedDetailedJob JobDetails
        {
            get => _jobDetails;
            set
            {
                _jobDetails = value;
                RaisePropertyChanged(() => JobDetails);
            }
        }

        public MyJobInterviewDetailsViewModel MyJobInterviewDetailsViewModel
        {
            get => _myJobInterviewDetailsViewModel;
            set
            {
                // keep this as a set as it was the easiest way to refresh the view model 
                // if a refresh is done from the my jobs interview main page.
                _myJobInterviewDetailsViewModel = value;
                // InitializeViewModel receives the interview captured in Prepare, so every newly
                // assigned child is initialised again. No change notification is raised for this
                // property.
                _myJobInterviewDetailsViewModel.InitializeViewModel(_interviewDetails);
            }
        }

        public MyJobDetailsViewModel MyJobDetailsViewModel
        {
            get => _myJobDetailsViewModel;
            set
            {
                _myJobDetailsViewModel = value;
                // Hands over the job already set by Prepare; assigning the child before Prepare
                // gives it a null job.
                _myJobDetailsViewModel.JobDetails = JobDetails;

                RaisePropertyChanged(() => MyJobDetailsViewModel);
            }
        }

        public MyJobScheduleViewModel MyJobScheduleViewModel
        {
            get => _myJobScheduleViewModel;
            set
            {
                _myJobScheduleViewModel = value;
                RaisePropertyChanged(() => MyJobScheduleViewModel);

                // Both child commands call back into this view model: editing hours goes to
                // EditHours and the submit button goes to HandleSubmitTimecardButton.
                // SetupViewModel receives the job, timecard, selected date and overtime text
                // captured in Prepare.
                _myJobScheduleViewModel.EditHoursCommand = new MvxAsyncCommand(EditHours);
                _myJobScheduleViewModel.ShowWeekSummaryCommand = new MvxAsyncCommand(HandleSubmitTimecardButton);
                _myJobScheduleViewModel.SetupViewModel(JobDetails, _timeCard, _selectedDate, _scheduleDetail);
                // The mode flag is copied after SetupViewModel, so setup runs before the child
                // sees the unsubmitted mode.
                _myJobScheduleViewModel.OpenedAsUnsubmitted = OpenedAsUnsubmitted;
            }
        }

        public MyJobMapItemViewModel MyJobMapItemViewModel
        {
            get => _myJobMapItemViewModel;
            set
            {
                _myJobMapItemViewModel = value;
                _myJobMapItemViewModel.JobDetails = JobDetails;
                RaisePropertyChanged(() => MyJobMapItemViewModel);
            }
        }

        public MyJobMode MyJobMode { get; set; }

        /// <summary>
        /// Only the schedule tab offers adding to the calendar.
        /// </summary>
        public bool ShowAddToCalendarIcon => JobViewState == MyJobState.JobSchedule;
        /// <summary>
        /// Unsubmitted-timecard behaviour is derived from the mode each time rather than stored
        /// separately.
        /// </summary>
        private bool OpenedAsUnsubmitted => MyJobMode == MyJobMode.AsUnSubmittedTimecardView;
        public bool IsActiveAssignment { get; set; }

        /// <summary>
        /// Accepts either parameter type; any other object leaves the screen unconfigured. The
        /// initial tab goes into the backing field, so no child activation happens here.
        /// </summary>
        public override void Prepare(object parameters)
        {
            if (parameters is MyJobParameters myJobParameters)
            {
                MyJobMode = myJobParameters.MyJobMode;
                _jobViewState = myJobParameters.InitialJobState;
                _selectedDate = myJobParameters.SelectedDate;
                JobDetails = myJobParameters.Job;
                _timeCard = myJobParameters.TimeCard;
                _scheduleDetail = myJobParameters.OvertimePolicy;
                // Falling back to empty strings keeps the navigation bar labels non-null when no
                // job is given.
                NavigationBarTitle = JobDetails?.JobTitle ?? string.Empty;
                NavigationBarCompanyName = JobDetails?.ClientName ?? string.Empty;
                // In job mode the map child receives the job both from its initializer and again
                // from the property setter, because JobDetails is already set a few lines above.
                MyJobMapItemViewModel = new MyJobMapItemViewModel(MessengerService, _locationService)
                {
                    JobDetails = JobDetails
                };

                IsActiveAssignment = myJobParameters.IsActiveAssignment;
            }
            else if (parameters is InterviewParameters myInterviewParameters)
            {
                MyJobMode = myInterviewParameters.MyJobMode;
                _jobViewState = myInterviewParameters.InitialJobState;
                _interviewDetails = myInterviewParameters.InterviewDetails;
                NavigationBarTitle = GetTranslation("InterviewTitle");
                // Interview mode titles the bar with a translated label and the company name.
                // JobDetails stays unset in this branch, and the map child gets no job.
                NavigationBarCompanyName = _interviewDetails.CompanyName ?? string.Empty;

                MyJobMapItemViewModel = new MyJobMapItemViewModel(MessengerService, _locationService);
            }
        }

        public override async Task UpdateData(bool live = false)
        {
            // Tab availability is recomputed after each base refresh, including the live refresh
            // that EditHours requests.
            await base.UpdateData(live);
            await ReloadTabsState();
        }

        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            // Only a successful feature-setting fetch triggers a reload; a failed fetch leaves the
            // tabs as they are.
            if (!message.IsFeatureSettingGetSuccessfully) return;
            await ReloadTabsState();
        }

        private async Task ReloadTabsState()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // Details and location go through ShouldDisplayTab, which also weighs the
                // unsubmitted mode, while schedule reads its feature flag directly. Location is
                // always off in interview mode, whatever the feature setting says.
                DetailsEnabled = await ShouldDisplayTab(FeatureSettingType.MyJobsActiveDetail);
                ScheduleEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.MyJobsActiveSchedule);
                LocationEnabled = MyJobMode != MyJobMode.AsInterviewView && await ShouldDisplayTab(FeatureSettingType.MyJobsActiveLocation);

                // The tuples list the tabs in preference order; the first enabled one becomes the
                // fallback tab.
                var tuples = new List<Tuple<MyJobState, bool>>
                {
                    Tuple.Create(MyJobState.JobDetails, DetailsEnabled),
                    Tuple.Create(MyJobState.JobSchedule, ScheduleEnabled),
                    Tuple.Create(MyJobState.JobLocation, LocationEnabled)
                };

                // With every tab disabled, the user is told the feature is locked out and the
                // screen closes without changing the tab.
                if (!tuples.Any(t => t.Item2))
                {
                    await this.ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")));
                    await _navigationService.Close(this);

                    return;
                }

                // If the current tab is still enabled, nothing changes.
                if (tuples.Any(t => t.Item1 == JobViewState && t.Item2))
                {
                    return;
                }

                // At least one tab is enabled by now, so FirstOrDefault always finds a tuple.
                // Example: on the details tab with details off and schedule and location on, the
                // user sees the lock-out dialog and then lands on the schedule tab.
                var newJobViewState = tuples.FirstOrDefault(t => t.Item2).Item1;
                if (newJobViewState != JobViewState)
                {
                    await this.ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")));
                    JobViewState = newJobViewState;
                }
            });
        }

        private async Task<bool> ShouldDisplayTab(FeatureSettingType featureType)
        {
            //NOTE: This is to decide whether to show or not the main action tab (Schedule, Details or Location)
            //      Given differences about displaying main actions tab "normally", a different feature setting is added.
            var register = await _featureSettingsService.IsFeatureActive(DataContext, featureType);
            // Together these amount to register && (!OpenedAsUnsubmitted || IsActiveAssignment).
            // Example: feature on, opened as unsubmitted, assignment not active makes both terms
            // false and hides the tab; the same case with an active assignment shows it.
            var isSet = register && !OpenedAsUnsubmitted;
            var isUnSet = register && OpenedAsUnsubmitted && IsActiveAssignment;

            return isSet || isUnSet;
        }

        private void GoBack()
        {
            _navigationService.Close(this);
        }

        /// <summary>
        /// Public entry used by the tab commands; it goes through the JobViewState setter so the
        /// children are activated and deactivated.
        /// </summary>
        public void UpdateSelection(MyJobState state)
        {
            JobViewState = state;
        }

        private async Task EditHours()
        {
            try
            {
                // The spinner covers only the location lookup and is hidden before the edit screen
                // opens, also when the lookup throws.
                var processHUDId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                EditHoursParameters parameters;
                try
                {
                    // A null location yields null coordinates, which are passed to the edit screen
                    // as they are.
                    var userLocation = (await _locationService.GetCurrentLocationAsync())?.ToCoordinates();
                    // The edit screen gets the schedule child's timecard and current page index,
                    // not the timecard held in this view model's field.
                    parameters = new EditHoursParameters(_myJobScheduleViewModel.TimeCard, _jobDetails, _myJobScheduleViewModel.CurrentPageIndex, userLocation);
                }
                finally
                {
                    ProcessHUDService.HideDialog(processHUDId);
                }

                // Opens the edit screen under the edit-hours request code and waits for its
                // EditHoursResult.
                var result =
                    await ShowViewModelWithResultAndCustomParameters<EditHoursViewModel, EditHoursResult>(EditHoursParameters.EditHoursRequestCode, parameters);

                // A refresh request reloads everything live, including the tab state.
                if (result.RefreshRequired)
                    await UpdateData(true);

                if (result.EditedDay != null)
                {
                    // The page index is saved before RefreshTimeCard and written back after it, so
                    // the schedule stays on the page the user edited from.
                    var currentIndex = _myJobScheduleViewModel.CurrentPageIndex;

                    // Only the edited day is passed to the refresh; the middle argument is passed
                    // as null.
                    await _myJobScheduleViewModel.RefreshTimeCard(
                        _jobDetails.Key,
                        null,
                        result.EditedDay.Value);

                    _myJobScheduleViewModel.CurrentPageIndex =
                        currentIndex;
                }
            }
            catch (Exception ex)
            {
                // Any failure, including the location lookup or the navigation, goes to the shared
                // handler.
                await HandleUnhandledServiceException(ex);
            }
        }        
        
        private async Task HandleSubmitTimecardButton()
        {
            // When SubmitHoursViewModel.NavigateToMyJobSchedule opens this screen in
            // unsubmitted-timecard mode, the submit button closes it instead of opening another
            // week summary.
            if (OpenedAsUnsubmitted)
            {
                await _navigationService.Close(this);
            }
            else
            {
                await ShowWeekSummary();

            }
        }

        private async Task ShowWeekSummary()
        {
            try
            {
                var processHUDId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                // Both requests use the start of the week that contains the schedule's starting
                // date.
                var beginningOfWeek = _myJobScheduleViewModel.StartingDate.BeginningOfWeek();

                // Flags whether any schedule page holds a day with Complete status;
                // SubmitHoursViewModel hides its submit button when this is true.
                var dayWithStatusActiveExist = _myJobScheduleViewModel.Pages.Any(x => x.Day.Status == MobileApi.Dto.Parameters.TimeCard.Enums.TimeCardDayStatus.Complete);

                // Both requests are started before either is awaited, so they run together.
                var weekSummaryResponseTask = DataContext.TimesheetService.GetTimesheetWeekSummary(JobDetails.Key, beginningOfWeek, CachedRequestMode.Auto);
                var timeSheetResponseTask = DataContext.TimeCardService.GetTimeCard(new TimeCardParams()
                {
                    Key = JobDetails.Key,
                    BeginningOfWeek = beginningOfWeek
                }, CachedRequestMode.Auto);

                // The spinner is hidden as soon as the requests have been started, before they are
                // awaited.
                ProcessHUDService.HideDialog(processHUDId);
                await Task.WhenAll(timeSheetResponseTask, weekSummaryResponseTask);

                // There are three outcomes: both responses hold values, an error was reported, or
                // neither holds a value and no error came back.
                if (DtoExtensions.ResponsesContainValue(out var error, weekSummaryResponseTask.Result, timeSheetResponseTask.Result))
                {
                    var weekSummaryResult = weekSummaryResponseTask.Result.Value;
                    var timeSheetResult = timeSheetResponseTask.Result.Value;

                    // The summary screen receives both fetched results, the week start and the job
                    // identity. OpenedAsUnsubmitted and IsActiveAssignment are not set on this
                    // path, so they stay false.
                    var submitHoursParameters = new SubmitHoursParameters()
                    {
                        WeekSummary = weekSummaryResult,
                        TimeCard = timeSheetResult,
                        KeyForTimecard = JobDetails.Key,
                        BeginningOfWeek = beginningOfWeek,
                        ExistActiveDay = dayWithStatusActiveExist,
                        Key = _jobDetails.Key,
                        JobTitle = _jobDetails.JobTitle,
                        JobCtlNum = _jobDetails.JobCtlNum,
                        SubmitDate = _myJobScheduleViewModel.TimeCard.SubmitDate(),
                        OfficePhone = _jobDetails.OfficePhone
                    };

                    try
                    {
                        // Opens the summary as a child screen. Its result decides whether the
                        // schedule is reloaded live and whether a submitted confirmation is shown.
                        var submitHoursResult =
                            await ShowViewModelAsChildWithResultAndCustomParameters<SubmitHoursViewModel, SubmitHoursResult>(SubmitHoursParameters.SubmitHoursRequestCode, submitHoursParameters);
                        if (submitHoursResult.ShouldRefresh)
                        {
                            await _myJobScheduleViewModel.RefreshTimeCard(_jobDetails.Key, null, null, CachedRequestMode.Live);
                            if (submitHoursResult.IsTimecardSubmitted)
                            {
                                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("TimeCardSubmitted")));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        await HandleUnhandledServiceException(ex);
                    }
                }
                else if (error != null)
                {
                    // A fresh SingleSummaryParams supplies only the HTTP method and endpoint
                    // recorded in the error report.
                    var httpTimecardSummaryRequest = new SingleSummaryParams();
                    var errorData = new MyJobsInstabugErrorData(
                        GetScreenName(), 
                        error.ErrorMessage?.Code, 
                        error.ErrorMessage?.CorrelationId, 
                        error.HttpMethod.ToString(), 
                        httpTimecardSummaryRequest.HttpMethod.ToString(), 
                        httpTimecardSummaryRequest.Endpoint, 
                        JobDetails.JobCtlNum.ToString(),
                        JobDetails.JobTitle, 
                        _selectedDate.ToString(),
                        JobDetails.Key);

                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("TimesheetEventConflictUpdatedVersionErrorMessage"))
                        .AddError(error)
                        .AddInstabugErrorData(errorData);

                    await ProcessHUDService.ShowDialogAsync(builder.Build());

                }
                else
                {
                    var parameters = new DialogParameters
                    {
                        Title = GetTranslation("CannotSubmitTimesheet"),
                        Type = DialogState.Error
                    };
                    // Without an error object, a generic cannot-submit dialog is shown and is not
                    // awaited.
                    ProcessHUDService.ShowDialog(parameters);
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        protected override void EnableMessageTokens()
        {
            base.EnableMessageTokens();

            // The subscription token is kept in a field so DisableMessageTokens can dispose it.
            _directionsActionToken = MessengerService.Subscribe<MyJobDirectionsMessage>(async (msg) =>
            {
                await DirectionsMessageHandler();
            });
        }

        public override void OnActivated()
        {
            // Because Prepare sets the tab without the setter, the initial child is activated
            // here.
            base.OnActivated();

            //activate the initial job view (for before ViewWillAppear)
            if (JobViewState == MyJobState.JobDetails)
                ActivateDetails();
            else if (JobViewState == MyJobState.JobSchedule)
                MyJobScheduleViewModel.OnActivated();
        }

        public override void OnDeactivated()
        {
            // Mirrors OnActivated, so the visible child is stopped when the screen is hidden.
            base.OnDeactivated();

            //deactivate the current job view (for ViewWillDisappear)
            if (JobViewState == MyJobState.JobDetails)
                DeactivateDetails();
            else if (JobViewState == MyJobState.JobSchedule)
                MyJobScheduleViewModel.OnDeactivated();
        }

        public void ActivateDetails()
        {
            // In interview mode the details tab belongs to the interview child rather than the job
            // details child.
            if (MyJobMode == MyJobMode.AsInterviewView)
                MyJobInterviewDetailsViewModel.OnActivated();
            else
            MyJobDetailsViewModel.OnActivated();
        }

        public void DeactivateDetails()
        {
            if (MyJobMode == MyJobMode.AsInterviewView)
                MyJobInterviewDetailsViewModel.OnDeactivated();
            else
                MyJobDetailsViewModel.OnDeactivated();
        }

        protected override void DisableMessageTokens()
        {
            base.DisableMessageTokens();
            // The token is null until EnableMessageTokens has run.
            _directionsActionToken?.Dispose();
        }

        private async Task DirectionsMessageHandler()
        {
            // Asks the maps service for directions to the job coordinates (or the fallback point),
            // labelled with the full address. A false result means nothing opened, and an error
            // dialog follows.
            var result = _mapNavigationService.ShowDirectionsInMaps(JobCoordinates, FullCompanyAddressWithName);
            if (!result)
            {
                var parametersBuider = new AsyncErrorDialogParametersBuilder()
                    .AddTitle(GetTranslation("CouldNotOpenTheMapWithTheGivenLocation"));
                await this.ProcessHUDService.ShowDialogAsync(parametersBuider.Build());
            }
        }
    }
}
