/*
 * Drives the Profile tab: it shows the signed-in user's name and rebuilds the list of sections in
 * Items whenever data may have changed. UpdateData is the entry point. When signed in, it loads
 * personal information, then the completion flags from the profile facade. After that,
 * UpdateSections writes those flags back to the profile cache and runs PerformUpdate, where
 * GetProfileSections builds the list from feature flags, years paid, dates available, the next
 * shift and any sweepstake. Each profile-info row loads its data under a spinner and opens a child
 * screen. The child's bool result is written into the shared _sections flags before the list is
 * rebuilt. Refreshes also come from ForceUpdateMessage, successful feature-setting updates and
 * child screens that report a change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Messages.Parameters;
using Express.Models;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Skill;
using Express.MobileApi.Dto.Interfaces.MyJobs;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.TimeCard;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.ScreenNavigationService;
using Express.Services;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Services.Support;
using Express.ViewModels.MyJobs;
using Express.ViewModels.PayStatements;
using Express.ViewModels.Profile.About;
using Express.ViewModels.Profile.Education;
using Express.ViewModels.Profile.Resources;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Plugin.Calendars.Abstractions;
using Serilog;
using Splat;

namespace Express.ViewModels.Profile
{
    /// <summary>
    /// Covers both the signed-in and signed-out layouts of one screen; Status and the visibility
    /// flags switch between them, and Items is replaced as a whole list on each rebuild.
    /// </summary>
    public class ProfileViewModel : ProfileBaseViewModel, ISecuredScreen
    {
        private readonly IAccountService _accountService;
        private readonly IProfileFacade _profileFacade;
        private readonly IFeatureSettingsService _featureSettingsService;
        /// <summary>
        /// Used only by the App feedback row in the Resources section.
        /// </summary>
        private readonly IInstabugService _instabugService;

        /// <summary>
        /// Per-area completion flags and overall progress from the profile facade. Null when signed
        /// out, after ClearData, or before the first successful fetch. Fetch*AndNavigate methods
        /// change single flags in place, and UpdateSections writes them back to the cache.
        /// </summary>
        private ISections _sections;

        /// <summary>
        /// Kept in a field so the ForceUpdateMessage subscription lasts; MvvmCross messenger
        /// subscriptions are weak by default and end once their token is collected.
        /// </summary>
        private MvxSubscriptionToken _forceUpdateMessageToken;

        /// <summary>
        /// Backing field that can hold a value while the public DisplayName getter still returns
        /// empty because there is no connection.
        /// </summary>
        private string _displayName;
        private string _userName;
        private IList<ListSectionViewModel> _items;
        /// <summary>
        /// Last personal information loaded. It is reused for the settings parameters and the edit
        /// screen, and FetchEditPersonlInfoAndNavigate fetches it only when null.
        /// </summary>
        private IPersonalInformation _personalInformation;
        /// <summary>
        /// Cached result of GetCountrySeekingWorkInOrShowErrorDialog; once set it is returned
        /// without a new request until ClearData resets it to null.
        /// </summary>
        private ICountry _countrySeekingWorkIn;
        /// <summary>
        /// Cached supported-country list. ClearData does not reset it, so after the first
        /// successful load it is reused for the life of this instance.
        /// </summary>
        private List<ICountry> _countryList;
        private bool _isUserAuthenticated;
        /// <summary>
        /// True while the settings child screen is open, which hides the settings button.
        /// </summary>
        private bool _settingsScreenOpened;

        /// <summary>
        /// Id of the GetProfileSections task started most recently; PerformUpdate compares against
        /// it to drop results that are out of date.
        /// </summary>
        private int _currentUpdateTaskId;

        /// <summary>
        /// Guards every write to a _sections flag, so a child screen's result is dropped when no
        /// sections are loaded.
        /// </summary>
        private bool HasSections => _sections != null;

        public string Title => GetTranslation("Profile");
        public string LoggedOutHeaderText => GetTranslation("ProfileHeaderLoggedOut");
        public string SignUpLoginTitle => GetTranslation("SignUpOrLogIn");

        /// <summary>
        /// DisplayName and UserName read HasConnection in their getters, so both are raised here as
        /// well; otherwise the name labels would not clear or reappear when connectivity changes.
        /// </summary>
        public override bool HasConnection
        {
            get => base.HasConnection;
            set
            {
                base.HasConnection = value;
                RaisePropertyChanged(() => DisplayName);
                RaisePropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// Returns empty while offline even if a name was loaded, so the header never shows a stale
        /// name without a connection.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (!HasConnection)
                {
                    return string.Empty;
                }
                return _displayName;
            }
            private set
            {
                _displayName = value;
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Same offline rule as DisplayName; holds the already formatted "label: name" text built
        /// by SetName, or empty for social-provider accounts.
        /// </summary>
        public string UserName
        {
            get
            {
                if (!HasConnection)
                {
                    return string.Empty;
                }
                return _userName;
            }
            private set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        /// <summary>
        /// Replaced wholesale by PerformUpdate rather than edited in place, so binding sees one
        /// PropertyChanged per rebuild.
        /// </summary>
        public IList<ListSectionViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// Status, IsLoggedIn, IsLoggedOut and IsSettingsButtonVisible all derive from this value,
        /// so the setter raises every property. It does so even when the value does not change, and
        /// UpdateData and UpdateSections set it on each refresh.
        /// </summary>
        public bool IsUserAuthenticated
        {
            get => _isUserAuthenticated;
            private set
            {
                _isUserAuthenticated = value;
                this.RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// The single source for IsLoggedIn and IsLoggedOut below.
        /// </summary>
        public ProfileViewStatus Status => IsUserAuthenticated ? ProfileViewStatus.LoggedIn : ProfileViewStatus.LoggedOut;

        /// <summary>
        /// IsSettingsButtonVisible is computed, so it has to be raised by hand here after
        /// SetProperty updates the field.
        /// </summary>
        private bool SettingsScreenOpened
        {
            get => _settingsScreenOpened;
            set
            {
                SetProperty(ref _settingsScreenOpened, value);
                RaisePropertyChanged(() => IsSettingsButtonVisible);
            }
        }

        public bool IsLoggedIn => Status == ProfileViewStatus.LoggedIn;
        public bool IsLoggedOut => Status == ProfileViewStatus.LoggedOut;
        /// <summary>
        /// Hidden while signed out and while the settings child screen is open, so the screen
        /// cannot be opened twice.
        /// </summary>
        public bool IsSettingsButtonVisible => IsUserAuthenticated && !SettingsScreenOpened;

        public ICommand SignUpOrLoginCommand { get; }
        public ICommand ShowProfileSettingsCommand { get; }
        /// <summary>
        /// A new MvxCommand is created on every read of this property.
        /// </summary>
        public ICommand HelpCommand => new MvxCommand(ShowHelp);

        private void ShowHelp()
        {
            _navigationService.Navigate<VersionInformationViewModel>();
        }

        /// <summary>
        /// Dependencies go to the base class except the four services this class keeps in fields.
        /// </summary>
        public ProfileViewModel(IDataContext dataContext, 
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IAccountService accountService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IConnectivityService connectivityService,
            IDeviceSettingsService deviceSettingsService,
            IShareService shareService,
            IFeatureSettingsService featureSettingsService,
            IInstabugService instabugService)
            : base(dataContext, 
                logger, 
                tracker, 
                settingsService, 
                parameterService, 
                processHUDService, 
                navigationService, 
                connectivityService, 
                deviceSettingsService,
                shareService)
        {
            _accountService = accountService;
            _profileFacade = profileFacade;
            // The facade is given this view model's DataContext, so its calls reach the same data
            // services that the rest of this class uses directly.
            _profileFacade.DataContext = DataContext;
            _featureSettingsService = featureSettingsService;
            _instabugService = instabugService;

            // Starts as signed in until the first UpdateData asks the account service; the setter
            // also raises every property once during construction.
            IsUserAuthenticated = true;

            Items = new List<ListSectionViewModel>();

            // The third argument allows concurrent executions, so repeated taps can start more
            // than one sign-in navigation.
            SignUpOrLoginCommand = new MvxAsyncCommand(SignUpOrLoginAsync, null, true);
            ShowProfileSettingsCommand = new MvxAsyncCommand(ShowProfileSettings);

            // Each ForceUpdateMessage addressed to this view-model type triggers a refresh from
            // cached data on the main thread.
            _forceUpdateMessageToken = MessengerService.SubscribeOnMainThread<ForceUpdateMessage<ProfileViewModel>>(
                async message => await OnForceUpdate(message));
        }

        /// <summary>
        /// Runs on each activation of the tab, not only the first.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            ClearSweepstakeBadgeOnProfileTab();
        }

        /// <summary>
        /// Publishes a badge count of zero for the Profile tab, which clears its tab-bar badge.
        /// </summary>
        private void ClearSweepstakeBadgeOnProfileTab()
        {
            MessengerService.Publish(new TabBarBadgeMessage(this, TabBarSectionMessage.TabBarSections.Profile, 0));
        }

        /// <summary>
        /// async void override of a message handler; a failed feature-settings fetch is ignored,
        /// while a successful one rebuilds the screen from cached data.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (message.IsFeatureSettingGetSuccessfully == false)
            {
                return;
            }

            await UpdateData(false);
        }

        /// <summary>
        /// The message content is not read; any ForceUpdateMessage for this type causes a cached
        /// refresh.
        /// </summary>
        private async Task OnForceUpdate(ForceUpdateMessage<ProfileViewModel> message)
        {
            await UpdateData(false);
        }

        /// <summary>
        /// Signed in: loads name and sections through UpdateProfileInformation. Signed out: clears
        /// the names and _sections and rebuilds the reduced list. The live flag chooses live or
        /// cached requests through PullLiveData.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                PullToRefreshingFlag = true;
                // Checked again on every refresh, so signing in or out elsewhere is picked up the
                // next time this runs.
                IsUserAuthenticated = _accountService.IsCurrentUserAuthenticated();
                if (IsLoggedIn)
                {
                    await UpdateProfileInformation(live);
                }
                else
                {
                    // _sections is cleared before UpdateSections so no completion flags from a
                    // previous user are written to the cache or shown as checked.
                    SetName(string.Empty, string.Empty,string.Empty);
                    _sections = null;
                    await UpdateSections(live);
                }
                PullToRefreshingFlag = false;
                // Raised after all awaits, so bindings read the final name, status and section
                // values.
                this.RaiseAllPropertiesChanged();
            });
        }

        /// <summary>
        /// Loads the signed-in user's name, then sections, then availability, in that order. A
        /// failed personal-information request still rebuilds the list from cached data before the
        /// error dialog. It returns early and skips the sections fetch and the availability call.
        /// </summary>
        private async Task UpdateProfileInformation(bool pullLiveData)
        {
            // Set before the name is loaded so DisplayName and UserName return the new values
            // instead of empty strings.
            HasConnection = true;

            var response = await _profileFacade.GetPersonalInformation(PullLiveData(pullLiveData));
            if (!response.Succeed)
            {
                await UpdateSections(false);
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(response.Error).AddInstabugErrorData(instabugErrorData);
                await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                return;
            }

            if (response.Succeed || response.Value != null)
            {
                _personalInformation = response.Value;
                var userInfo = await _accountService.GetCurrentAccount();
                // Only accounts with no social provider show a username; for social logins the
                // empty string makes SetName leave UserName empty.
                string username =  userInfo.SocialProvider.Equals(SocialProvider.None) ? userInfo.UserName : string.Empty;

                SetName(_personalInformation.FirstName, _personalInformation.LastName, username);
            }

            await FetchAndUpdateSections(pullLiveData);

            await DataContext.ProfileService.GetAvailabilityMethod(PullLiveData(pullLiveData));
        }

        /// <summary>
        /// Builds the Timecard section from the jobs returned for MyJobType.Past, or returns null
        /// when there is none to show. Its errors go to OnFetchingJobsError.
        /// </summary>
        private async Task<ListSectionViewModel> FetchNextShift(bool live)
        {
            var myJobs =
                await DataContext.MyJobsService.GetMyDetailedJobsSortedAsync(Express.MobileApi.Dto.Parameters.MyJobs.Enums.MyJobType.Past, OnFetchingJobsError, PullLiveData(live));

            if (!myJobs.Any())
            {
                return null;
            }

            // Jobs with a ShiftStart sort first (true before false), then by ascending start.
            // Example: starts {none, 5th, 2nd} order as 2nd, 5th, none, and the 2nd is picked.
            var job = myJobs
                .OrderByDescending(x => x.ShiftStart.HasValue)
                .ThenBy(x => x.ShiftStart).FirstOrDefault();

            // Only the single picked job is checked; if it has no next shift, null is returned
            // even when another job in the list might have one.
            if (job != null && job.HasNextShift() )
            {
                // The section title is the literal "Timecard", not a translated string.
                return new ListSectionViewModel
                {
                    Title = "Timecard",
                    Items = new List<ListItemViewModel>
                    {
                        new ProfileNextShiftViewModel(job)
                        {
                            // Highlighted when the job has unsubmitted timesheets; tapping opens
                            // the job on its schedule state at the shift's start date.
                            Title = GetTranslation("NextShift"),
                            SelectionCommand = new MvxAsyncCommand(() => ShowMyJob(job.Key, MyJobState.JobSchedule, job.ShiftStart, job.OvertimePolicy)),
                            Indicator = ListItemIndicator.Details,
                            CanSelect = true,
                            IsHighlighted = job.HasUnsubmittedTimesheets
                        }
                    }
                };
            }

            return null;
        }
        
        /// <summary>
        /// Passed to GetMyDetailedJobsSortedAsync as its error callback; shows the standard error
        /// dialog with Instabug data for this screen.
        /// </summary>
        private async Task OnFetchingJobsError(Response response)
        {
            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
            var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddInstabugErrorData(instabugErrorData).AddError(response.Error);

            await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
        }

        /// <summary>
        /// Opens the job screen for one job key. It loads the job details and the timecard for the
        /// week that holds the date, with Monday given as the first day of the week. Without a
        /// date, today is used.
        /// </summary>
        public async Task ShowMyJob(string key, MyJobState state, DateTime? selectedDate = null, string scheduleDetail = null)
        {
            try
            {
                // The spinner id is kept so that the success path can hand it to the next screen
                // and the failure path can hide it here.
                var loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                DateTime timesheetDate = selectedDate ?? DateTime.Today;
                var jobDetailsResult = await DataContext.MyJobsService.GetMyJob(key);
                var timesheetResult = await DataContext.TimeCardService.GetTimeCard(new Express.MobileApi.Dto.Parameters.TimeCard.TimeCardParams { Key = key, BeginningOfWeek = TimeHelpers.BeginningOfWeek(timesheetDate, DayOfWeek.Monday) });

                // On success the spinner is not hidden here; its id is passed as DialogToHideId so
                // the opened job screen can close it.
                if (DtoExtensions.ResponsesContainValue(jobDetailsResult, timesheetResult))
                {
                    await
                        ShowViewModelWithCustomParameters<MyJobViewModel>(new MyJobParameters
                        {
                            InitialJobState = state,
                            Job = jobDetailsResult.Value,
                            TimeCard = timesheetResult.Value,
                            SelectedDate = timesheetDate,
                            DialogToHideId = loadingDialogId,
                            OvertimePolicy = jobDetailsResult.Value.OvertimePolicy
                        });
                }
                else
                {
                    ProcessHUDService.HideDialog(loadingDialogId);

                    // If the job details came back with a value, the failure came from the
                    // timecard request; otherwise the job-details error is reported.
                    var error = jobDetailsResult.Value != null ? timesheetResult.Error : jobDetailsResult.Error;
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddInstabugErrorData(instabugErrorData).AddError(error);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                }
            }
            catch (Exception exception)
            {
                // Any exception thrown while loading or navigating goes to the base handler
                // instead of escaping the command.
                await HandleUnhandledServiceException(exception);
            }
        }

        /// <summary>
        /// Returns every statement that shares the latest check date in the given year, or null on
        /// failure or when the year has no checks. Callers treat null as "no summary row".
        /// </summary>
        private async Task<IEnumerable<PayStatement>> GetLatestStatement(int year, bool pullLiveData)
        {
            var statementResponse =
                await DataContext.StatementsService.GetYearChecks(year, PullLiveData(pullLiveData));

            if (!DtoExtensions.ResponsesContainValue(out var error, statementResponse))
            {
                // The error dialog is sent to the main thread and not awaited; the method returns
                // null at once.
                InvokeOnMainThread(() => ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName())));
                return null;
            }

            // Dates are parsed with US culture, so ordering is by real date and not by the
            // CheckDate text.
            var check = statementResponse?.Value?.OrderByDescending(c => TimeHelpers.USCultureDate(c.CheckDate))
                .FirstOrDefault();
            
            // Matching uses the raw CheckDate text, so several checks paid on the same day all
            // come back. Example: dates 03/01, 03/15 and 03/15 give the two 03/15 statements.
            return check != null
                ? statementResponse.Value.Where(x => string.Equals(x.CheckDate, check.CheckDate))
                    .Select(x => new PayStatement(x))
                : null;
        }

        /// <summary>
        /// Refreshes _sections from the facade and rebuilds the list. A result with a null value
        /// keeps the previous _sections. A failed result without a value rebuilds from the cache
        /// and then shows the error.
        /// </summary>
        private async Task FetchAndUpdateSections(bool pullLiveData)
        {
            var sectionsResult = await _profileFacade.GetSections(PullLiveData(pullLiveData));
            // A value is accepted even when Succeed is false, so cached data returned with a
            // failure still updates the screen.
            if (sectionsResult.Succeed || sectionsResult.Value != null)
            {
                if (sectionsResult.Value != null)
                {
                    _sections = sectionsResult.Value;
                }

                await UpdateSections(pullLiveData);
            }
            else
            {
                // The list is rebuilt before the error dialog so the screen is filled in behind
                // it.
                await UpdateSections(false);
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), sectionsResult.Error);
                var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(sectionsResult.Error).AddInstabugErrorData(instabugErrorData);
                await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
            }
        }

        /// <summary>
        /// UserName is formatted as "&lt;translated UserName label&gt;: name", for example
        /// "&lt;label&gt;: jdoe"; a null or empty name leaves it empty.
        /// </summary>
        private void SetName(string firstName, string lastName, string userName)
        {
            DisplayName = FormatDisplayName(firstName, lastName);
            UserName = userName.IsNullOrEmpty() ? string.Empty : string.Format("{0}: {1}", GetTranslation("UserName"), userName);
        }

        /// <summary>
        /// Trim drops the separator space when a part is missing: ("Ann", null) gives "Ann", and
        /// two empty parts give "".
        /// </summary>
        private string FormatDisplayName(string firstName, string lastName)
        {
            return (firstName + " " + lastName).Trim();
        }

        /// <summary>
        /// Rechecks sign-in state and pushes any locally changed completion flags into the profile
        /// cache, so later cached reads see them. It then rebuilds the list on the main thread.
        /// </summary>
        private async Task UpdateSections(bool pullLiveData)
        {
            IsUserAuthenticated = _accountService.IsCurrentUserAuthenticated();

            // Skipped when _sections is null, so a signed-out or cleared screen never writes to
            // the cache.
            if (HasSections)
            {
                await DataContext.ProfileService.UpdateCachedSections(_sections);
            }

            try
            {
                // The rebuild is marshalled to the main thread because it ends by replacing the
                // bound Items list.
                InvokeOnMainThread(async () =>
                {
                    await PerformUpdate(pullLiveData);
                });
            }
            catch (Exception exception)
            {
                // A cancelled update task is logged on its own, then every exception is rethrown
                // unchanged.
                if (exception is TaskCanceledException)
                {
                    Logger.Error("Underlying update task was cancelled");
                }

                throw;
            }
        }

        /// <summary>
        /// Builds a fresh section list and assigns it to Items, unless a newer PerformUpdate has
        /// started meanwhile.
        /// </summary>
        private async Task PerformUpdate(bool pullLiveData)
        {
            var updateTask = GetProfileSections(pullLiveData);
            // The id is recorded before awaiting so that a call starting later overwrites it
            // first.
            _currentUpdateTaskId = updateTask.Id;

            var updatedSections = await updateTask.ConfigureAwait(false);

            // Example: update A gets task id 7, then update B starts with id 9 before A finishes;
            // A then sees 7 ≠ 9 and drops its list, so the older result cannot overwrite B's.
            if (updateTask.Id != _currentUpdateTaskId)
            {
                Logger.Information($"{nameof(ProfileViewModel)}: Prevented updating profile items while new items are being fetched");
                return;
            }

            Items = updatedSections;
        }

        private async Task SignUpOrLoginAsync()
        {
            await NavigateWithResultAndCustomParameters<SignInAndUpViewModel, bool>(new SignInAndUpParameters { LoginSource = LoginSource.Preferences });
        }

        /// <summary>
        /// The flag is set before navigating so the button hides at once. Afterwards it takes the
        /// child's bool result, so a true result keeps the button hidden.
        /// </summary>
        private async Task ShowProfileSettings()
        {
            SettingsScreenOpened = true;

            var parameters = new ProfileSettingsParameters
            {
                PersonalInformation = _personalInformation
            };

            SettingsScreenOpened = await ShowViewModelAsChildWithResultAndCustomParameters<ProfileSettingsViewModel, bool>(
                ProfileSettingsParameters.RequestCode, parameters);
        }

        /// <summary>
        /// Builds the section list in display order. The profile-info section is added first, and
        /// later sections are inserted at index 0, so each later insert appears above the earlier
        /// ones. Example with every feature on and signed in: Sweepstake, Timecard, Availability,
        /// Pay statements, Completion, Profile info, Employment documentation, Resources, About.
        /// </summary>
        private async Task<List<ListSectionViewModel>> GetProfileSections(bool pullLiveData)
        {
            var sections = new List<ListSectionViewModel>();
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // The four feature flags are read one after another before any section is built.
                bool availabilityEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.ProfileAvailabilityStatus);
                bool payStatementsEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.ProfilePayStatements);
                bool employmentDocumentationEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.ProfileEmploymentDocumentation);
                bool w2FormsEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.ProfileW2Forms);

                // Fetched in Auto mode whatever pullLiveData is, and for signed-out users too.
                var sweepstakeResponse = await DataContext.SweepstakeDataService.GetSweepstake(Express.Services.Data.Impl.Rest.CachedRequestMode.Auto);

                // The base of the list; every other section is placed around it.
                sections.Add(GetProfileInfoSection());
                var employmentDocumentationItems = new List<ListItemViewModel>();

                if (IsUserAuthenticated)
                {
                    var primaryLanguageResponse = await DataContext.ProfileService.GetUserPrimaryLanguage();
                    var language = primaryLanguageResponse.Value?.PrimaryLanguage;

                    // Placed above profile info; only signed-in users get a completion row.
                    sections.Insert(0, GetProfileCompletionSection());

                    // The years-paid request starts only when pay statements or W2 forms are
                    // enabled, and both requests run in parallel.
                    var getYearsPaidTask = (payStatementsEnabled || w2FormsEnabled)
                        ? DataContext.StatementsService.GetYearsPaid(
                            PullLiveData(pullLiveData))
                        : null;

                    var getDatesAvailableTask = availabilityEnabled
                        ? DataContext.ProfileService.GetDatesAvailable(PullLiveData(pullLiveData))
                        : null;

                    // Task.WhenAll throws on null elements, so tasks that were never started are
                    // filtered out; with none left it completes at once.
                    await Task.WhenAll(new Task[] { getYearsPaidTask, getDatesAvailableTask }.Where(t => t != null));
                    
                    if (getYearsPaidTask != null)
                    {
                        // The .Result reads below cannot block, because both tasks have completed
                        // by now. A value is used even if Succeed is false.
                        if (getYearsPaidTask.Result.Succeed || getYearsPaidTask.Result.Value != null)
                        {
                            var yearsPaid = getYearsPaidTask.Result.Value;

                            if (yearsPaid.Years != null && yearsPaid.Years.Any())
                            {
                                // Years at or below MaxW2Year. Example: years {2021, 2022, 2023}
                                // with MaxW2Year 2022 give {2021, 2022}, so the W2 row is shown.
                                // The query is deferred and evaluated by Any below.
                                var availableW2Years = yearsPaid.Years.Where(y => y <= yearsPaid.MaxW2Year);

                                // Statements are always loaded from the most recent year paid,
                                // e.g. 2023 in the example above.
                                var maxYearPaid = yearsPaid.Years.Max();

                                var latestStatements = await GetLatestStatement(maxYearPaid, pullLiveData);

                                if (payStatementsEnabled)
                                {
                                    sections.Insert(0, GetPayStatementSection(getYearsPaidTask.Result.Value, latestStatements));
                                }

                                if (w2FormsEnabled && availableW2Years.Any())
                                {
                                    // Spanish as primary language picks the "W2" translation key;
                                    // any other language, or none, picks "T4Forms".
                                    employmentDocumentationItems.Add(CreateW2ItemViewModel(yearsPaid, language == PrimaryLanguage.Spanish ? GetTranslation("W2") : GetTranslation("T4Forms")));
                                }
                            }
                        }
                        else if (getYearsPaidTask.Result.Succeed == false)
                        {
                            // Reached only when the request failed and returned no value; open
                            // dialogs are hidden first so the error is not shown behind a spinner.
                            ProcessHUDService.HideAllDialogs();
                            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), getYearsPaidTask.Result.Error);
                            var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(getYearsPaidTask.Result.Error).AddInstabugErrorData(instabugErrorData);
                            await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                        }
                    }

                    // A successful but empty list adds no availability section and shows no error;
                    // only a failed request shows the dialog.
                    if (getDatesAvailableTask != null &&
                        getDatesAvailableTask.Result.Succeed &&
                        getDatesAvailableTask.Result.Value != null &&
                        getDatesAvailableTask.Result.Value.Count() > 0)
                    {
                        sections.Insert(0, GetAvailabilityStatusSection(getDatesAvailableTask.Result.Value));
                    }
                    else if (getDatesAvailableTask != null && !getDatesAvailableTask.Result.Succeed)
                    {
                        ProcessHUDService.HideAllDialogs();
                        var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), getDatesAvailableTask.Result.Error);
                        var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(getDatesAvailableTask.Result.Error).AddInstabugErrorData(instabugErrorData);
                        await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                    }

                    var nextShiftSection = await FetchNextShift(pullLiveData);
                    if (nextShiftSection != null)
                    {
                        sections.Insert(0, nextShiftSection);
                    }
                }

                // Shown for signed-out users as well, whenever the sweepstake has a value and IsOn
                // is true.
                if (sweepstakeResponse.HasValue && sweepstakeResponse.Value.IsOn)
                {
                    sections.Insert(0, GetSweepstakeSection(sweepstakeResponse.Value));
                }

                // employmentDocumentationItems only ever gets the W2 row, so signed-out users or
                // users without W2 years never see this section.
                if (employmentDocumentationEnabled && employmentDocumentationItems.Count > 0)
                {
                    sections.Add(new ListSectionViewModel
                    {
                        Title = GetTranslation("EmploymentDocumentation"),
                        Items = employmentDocumentationItems
                    });
                }

                // Resources and About are always added, in this order, at the end.
                sections.Add(GetResourcesSection());
                sections.Add(GetAboutSection());
            });

            return sections;
        }

        private ListSectionViewModel GetSweepstakeSection(ISweepstake sweepstake)
        {
            var sweepstakeSection = CreateSweepstakeListItemViewModel(sweepstake);

            return new ListSectionViewModel
            {
                Title = GetTranslation("SpecialOffers"),
                Items = new List<ListItemViewModel>
                {
                    sweepstakeSection
                }
            };
        }

        /// <summary>
        /// Tapping records the special-offers analytics event, then opens the sweepstake screen
        /// from the profile inside the HUD's fade-out block. The screen's result is not used here.
        /// </summary>
        private ListItemViewModel CreateSweepstakeListItemViewModel(ISweepstake sweepstake)
        {
            return new SweepstakeListItemViewModel
            {
                Icon = sweepstake.Icon,
                Title = sweepstake.Title,
                Teaser = sweepstake.Teaser,
                SelectionStyle = ListItemSelectionStyle.Default,
                Indicator = ListItemIndicator.DetailsNoIdent,
                CanSelect = true,
                SelectionCommand = new MvxAsyncCommand(async () =>
                {
                    Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SweepstakeSpecialOffers);

                    await ProcessHUDService.FadeOutUntilBlockExecutionAsync(false, block: async () =>
                    {
                        try
                        {
                            var parameters = new SweepstakeParameters
                            {
                                OpenedFromProfile = true,
                                Sweepstake = sweepstake
                            };
                            await ShowViewModelWithResultAndCustomParameters<SweepstakeViewModel, BaseResult>(SweepstakeParameters.RequestCode, parameters);
                        }
                        catch (Exception exception)
                        {
                            // Navigation exceptions go to the base handler so they do not escape
                            // the fade-out block.
                            await HandleUnhandledServiceException(exception);
                        }
                    });
                })
            };
        }

        /// <summary>
        /// Shows progress 0 when _sections is null; otherwise the value comes from LocalProgress,
        /// which uses the flags as edited locally.
        /// </summary>
        private ListSectionViewModel GetProfileCompletionSection()
        {
            return new ListSectionViewModel
            {
                Items = new List<ListItemViewModel>
                {
                    CreateProfileCompletionViewModel(_sections == null ? 0 : (float)_sections.LocalProgress())
                }
            };
        }

        /// <summary>
        /// Seven rows, one per profile area, each needing sign-in. A row is checked when _sections
        /// exists and its area flag is true. Each row's click action loads that area's data and
        /// opens its editor.
        /// </summary>
        private ListSectionViewModel GetProfileInfoSection()
        {
            return new ListSectionViewModel
            {
                Title = GetTranslation("ProfileInfo"),
                Items = new List<ListItemViewModel>
                {
                    CreateListItemViewModel<EditPersonalInformationViewModel>
                    (
                        GetTranslation("PersonalInformation"),
                        async () => await FetchEditPersonlInfoAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.Profile
                    ),
                    CreateListItemViewModel<AddSkillsViewModel>
                    (
                        GetTranslation("Skills"),
                        async () => await FetchSkillsAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.Skills
                    ),
                    CreateListItemViewModel<EmploymentHistoryViewModel>
                    (
                        GetTranslation("EmploymentHistory"),
                        async () => await FetchWorkHistoryAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.EmploymentHistory
                    ),
                    CreateListItemViewModel<EducationTrainingViewModel>
                    (
                        GetTranslation("EducationTraining"),
                        async () => await FetchEducationAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.EducationTraining
                    ),
                    CreateListItemViewModel<ReferencesViewModel>
                    (
                        GetTranslation("References"),
                        async () => await FetchReferencesAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.References
                    ),
                    CreateListItemViewModel<AddAvailabilityViewModel>
                    (
                        GetTranslation("PreferredAvailability"),
                        async () => await FetchAvailabilityAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.Availibility
                    ),
                    CreateListItemViewModel<ApplicationAgreementViewModel>
                    (
                        GetTranslation("ApplicationAgreement"),
                        async () => await FetchAgreementsAndNavigate(),
                        true,
                        false,
                        HasSections && _sections.Agreement
                    )
                }
            };
        }

        /// <summary>
        /// None of these rows require sign-in; each opens its screen as a child, except App
        /// feedback, which invokes the Instabug service.
        /// </summary>
        private ListSectionViewModel GetResourcesSection()
        {
            return new ListSectionViewModel
            {
                Title = GetTranslation("Resources"),
                Items = new List<ListItemViewModel>
                {
                    CreateListItemViewModel<TimeEntryInstructionsViewModel>( GetTranslation("TimeEntryInstructions"), indicator:ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItemViewModel<WorkAttireViewModel>(GetTranslation("WorkAttire"), indicator:ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItemViewModel<FaqsViewModel>(GetTranslation("FAQs"), indicator:ListItemIndicator.DetailsNoIdent, requiresAuthentication: false), 
                    CreateListItemViewModel<ContactUsViewModel>(GetTranslation("ContactUs"), indicator:ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItem(GetTranslation("AppFeedback"), () => _instabugService.Invoke())
                },
            };
        }

        /// <summary>
        /// The Settings row needs sign-in. Its parameters hold the _personalInformation reference
        /// current when this section was built, not when it is tapped.
        /// </summary>
        private ListSectionViewModel GetAboutSection()
        {
            return new ListSectionViewModel
            {
                Title = GetTranslation("About"),
                Items = new List<ListItemViewModel>
                {
                    CreateListItemViewModel<ProfileSettingsViewModel>(
                        GetTranslation("Settings"), 
                        indicator: ListItemIndicator.DetailsNoIdent, 
                        parameter: new ProfileSettingsParameters { PersonalInformation = _personalInformation }),
                    CreateListItemViewModel<EulaViewModel>(GetTranslation("EULA"), indicator: ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItemViewModel<LicencesViewModel>(GetTranslation("OpenSourceSoftwareLicences"), indicator: ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItemViewModel<PrivacyViewModel>(GetTranslation("PrivacyPolicy"), indicator: ListItemIndicator.DetailsNoIdent, requiresAuthentication: false),
                    CreateListItemViewModel<VersionInformationViewModel>(GetTranslation("VersionInformation"), indicator: ListItemIndicator.DetailsNoIdent, requiresAuthentication: false)
                },
            };
        }

        /// <summary>
        /// The summary row is added only when latest has statements; the row for all previous
        /// statements is always added. Both take CanSelect from the field value at build time.
        /// </summary>
        private ListSectionViewModel GetPayStatementSection(IYearsPaid yearsPaid, IEnumerable<PayStatement> latest)
        {
            var items = new List<ListItemViewModel>();
            var latestPayStatements = latest?.ToList();

            if (latestPayStatements != null && latestPayStatements.Any())
            {
                items.Add(CreatePayStatementSummaryViewModel(latestPayStatements));
            }

            var allPreviousPayStatementsItem = new ListItemViewModel
            {
                Title = GetTranslation("AllPreviousPayStatements"),
                CanSelect = _isUserAuthenticated,
                IsHighlighted = true,
                Indicator = ListItemIndicator.DetailsNoIdent,
                SelectionCommand = new MvxCommand(async () =>
                {
                    // A true result from year selection triggers a full UpdateData with cached
                    // data.
                    var hasChecked = await ShowViewModelAsChildWithResultAndCustomParameters<YearSelectionViewModel, bool>(
                        YearSelectionViewModel.YearSelectionParameters.RequestCode, 
                        new YearSelectionViewModel.YearSelectionParameters
                        {
                            YearsPaid = yearsPaid,
                            ViewType = YearSelectionViewModel.YearSelectionViewType.PayStatements
                        });

                    if (hasChecked)
                    {
                        await UpdateData();
                    }
                }),
                SelectionStyle = ListItemSelectionStyle.Default
            };

            items.Add(allPreviousPayStatementsItem);

            return new ListSectionViewModel
            {
                Title = GetTranslation("PayStatements"),
                Items = items
            };
        }

        /// <summary>
        /// Always exactly one summary row; the caller only builds this section for a non-empty
        /// list.
        /// </summary>
        private ListSectionViewModel GetAvailabilityStatusSection(IEnumerable<IDateAvailable> datesAvailable)
        {
            var items = new List<ListItemViewModel>();

            items.Add(CreateAvailabilityStatusSummaryViewModel(datesAvailable));

            return new ListSectionViewModel
            {
                Title = GetTranslation("AvailabilityStatus"),
                Items = items
            };
        }
        
        /// <summary>
        /// Always selectable and has no CanExecute check, so it works whether or not the user is
        /// signed in.
        /// </summary>
        private ListItemViewModel CreateListItem(string title, Action action)
        {
            return new ListItemViewModel
            {
                Title = title,
                IsHighlighted = false,
                CanSelect = true,
                Indicator = ListItemIndicator.DetailsNoIdent,
                SelectionCommand = new MvxCommand(action),
                SelectionStyle = ListItemSelectionStyle.Default
            };
        }

        /// <summary>
        /// Chooses the indicator: Checked for a completed area, Details otherwise, and None when
        /// sign-in is required but the user is signed out. Example: Skills with its flag true shows
        /// Checked when signed in and None when signed out.
        /// </summary>
        private ListItemViewModel CreateListItemViewModel<TViewModel>(string title, Action clickAction = null, bool requiresAuthentication = true,
            bool highlighted = false, bool hasSection = false, object parameter = null) where TViewModel : BaseViewModel
        {
            var indicator = hasSection ? ListItemIndicator.Checked : ListItemIndicator.Details;

            indicator = (requiresAuthentication && !IsUserAuthenticated)
                ? ListItemIndicator.None
                : indicator;

            return CreateListItemViewModel<TViewModel>(title, indicator, clickAction, requiresAuthentication, highlighted, parameter);
        }

        private ListItemViewModel CreateListItemViewModel<TViewModel>(string title, ListItemIndicator indicator, Action clickAction = null,
            bool requiresAuthentication = true, bool highlighted = false, object parameter = null)  where TViewModel : BaseViewModel
        {
            // Evaluated once for CanSelect at build time; also passed as CanExecute, so the
            // command checks sign-in again whenever CanExecute is queried.
            Func<bool> canSelect = () => !requiresAuthentication || IsUserAuthenticated;

            // Without an explicit action the row opens TViewModel as a child, with the custom
            // parameter when one was given.
            if (clickAction == null)
            {
                clickAction = async () =>
                {
                    if (parameter != null)
                    {
                        await ShowViewModelAsChildWithCustomParameters<TViewModel>(parameter);
                    }
                    else
                    {
                        await ShowViewModelAsChild<TViewModel>();
                    }
                };
            }

            return new ListItemViewModel
            {
                Title = title,
                IsHighlighted = highlighted,
                CanSelect = canSelect(),
                Indicator = indicator,
                SelectionCommand = new MvxCommand(clickAction, canSelect),
                SelectionStyle = ListItemSelectionStyle.Default
            };
        }

        /// <summary>
        /// progress is a 0–1 fraction. Exactly 1 reads "complete", 0.5 up to below 1 reads "almost
        /// complete", and below 0.5 reads "incomplete". Example: 0.666 shows title "66%" (cast
        /// truncates) with bar value 66.6; 0.9999 counts as almost complete.
        /// </summary>
        private ListItemViewModel CreateProfileCompletionViewModel(float progress)
        {
            string statusText = GetTranslation("YourProfileIsIncomplete");
            if (progress.Equals(1f))
            {
                statusText = GetTranslation("YourProfileIsComplete");
            }
            else if (progress >= .5)
            {
                statusText = GetTranslation("YourProfileIsAlmostComplete");
            }

            return new ProfileCompletionViewModel
            {
                Title = string.Format("{0}%", (int)(progress * 100)),
                CompletionProgressValue = (progress * 100),
                CompletionStatusText = statusText,
                CanSelect = false,
                SelectionStyle = ListItemSelectionStyle.None
            };
        }

        /// <summary>
        /// Returns null for an empty list; the only caller checks for that first.
        /// </summary>
        private ListItemViewModel CreatePayStatementSummaryViewModel(IList<PayStatement> payStatements)
        {
            if (payStatements == null || !payStatements.Any())
            {
                return null;
            }

            // Several statements on the same date sum into one row. Example: 120.50 and 80.00 give
            // "$200.50", labelled as multiple statements, and tapping lists them. A single
            // statement shows its check number, tapping opens its file, and a long press shares
            // it.
            bool multipleStatements = payStatements.Count > 1;
            var firstStatement = payStatements[0];

            var title = firstStatement.Timestamp.MonthDayYearDateFormat();
            // Formatting with "0.00" uses the current culture's decimal separator after the
            // literal dollar sign.
            var total = payStatements.Sum(x => x.Total);

            var year = firstStatement.Timestamp.Year;

            var selectionCommand = multipleStatements
                ? new Action(async () => await ShowMiltipleStatements(payStatements, year))
                : new Action(async () => await ShowStatementFile(firstStatement.CheckCntlNo, title, year));

            return new PayStatementSummaryViewModel
            {
                Title = title,
                AdditionalInformationTitle = multipleStatements ? GetTranslation("MultipleStatements") : firstStatement.CheckNumber,
                IsRepresentTotalSummary = multipleStatements,
                Value = string.Format("${0:0.00}", total),
                SelectionCommand = new MvxCommand(selectionCommand, () => IsUserAuthenticated),
                LongSelectionCommand = multipleStatements ? null : new MvxCommand(() => SharePayStatementDescription(firstStatement)),
                CanSelect = _isUserAuthenticated,
                SelectionStyle = ListItemSelectionStyle.Default
            };
        }

        /// <summary>
        /// When the child reports true, this view model closes with a true result under the
        /// year-selection request code.
        /// </summary>
        private async Task ShowMiltipleStatements(IEnumerable<PayStatement> statements, int year)
        {
            var sharedSuccess = await ShowViewModelAsChildWithResultAndCustomParameters<PayStatementsForYearViewModel, bool>(
                PayStatementsForYearParameters.RequestCode, new PayStatementsForYearParameters
                {
                    ViewType = YearSelectionViewModel.YearSelectionViewType.LastPayStatements,
                    PayStatements = statements,
                    SelectedYear = year
                });

            if (sharedSuccess)
            {
                CloseWithResult(this, YearSelectionViewModel.YearSelectionParameters.RequestCode, true);
            }
        }

        /// <summary>
        /// Picks the first office available today or tomorrow. If that office is available today
        /// the start date is today, otherwise tomorrow. Every office available today or tomorrow is
        /// listed. Example: A (tomorrow) then B (today) gives start tomorrow and "A, B".
        /// </summary>
        private ListItemViewModel CreateAvailabilityStatusSummaryViewModel(IEnumerable<IDateAvailable> datesAvailable)
        {
            bool isAvailableTomorrowOrToday(IDateAvailable dateAvailable) => dateAvailable.Today || dateAvailable.Tomorrow;
            var firstAvailableOffice = datesAvailable.FirstOrDefault(isAvailableTomorrowOrToday);

            string title;
            SplatColor titleColor;
            string startDate;
            string officeInformation;
            
            if (firstAvailableOffice != null)
            {
                title = GetTranslation("Available");
                titleColor = ExpressColor.StatusGreen();

                var isTodayAvailable = firstAvailableOffice.Today;
                var availableDate = isTodayAvailable ? DateTime.Today : DateTime.Today.AddDays(1);

                startDate = $"{GetTranslation("Start")}: {availableDate.DefaultMonthDayYearDateFormatWithSlashes()}";

                var officeNames = string.Join(", ", datesAvailable.Where(isAvailableTomorrowOrToday).Select(d => d.OfficeName));
                officeInformation = $"{GetTranslation("NotifiedOffices")}: {officeNames}";
            }
            else
            {
                // With no office available today or tomorrow, the row prompts the user to set
                // availability and shows no start date.
                title = GetTranslation("SetAvailability");
                titleColor = ExpressColor.DefaultTextColor();

                startDate = string.Empty;
                officeInformation = GetTranslation("ChooseAnOfficeToNotify");
            }

            // Tapping opens the full availability list and refreshes sections if it changed.
            var selectionCommand = new Action(async () => await ShowAvailabilityStatus(datesAvailable));

            return new AvailabilityStatusSummaryViewModel
            {
                Title = title,
                TitleColor = titleColor,
                StartDate = startDate,
                OfficeInformation = officeInformation,
                SelectionCommand = new MvxCommand(selectionCommand, () => IsUserAuthenticated),
                CanSelect = _isUserAuthenticated,
                SelectionStyle = ListItemSelectionStyle.Default,
                Indicator = ListItemIndicator.DetailsNoIdent
            };
        }

        /// <summary>
        /// CanSelect is fixed from the field at build time; a true result from year selection
        /// triggers a full cached UpdateData.
        /// </summary>
        private ListItemViewModel CreateW2ItemViewModel(IYearsPaid yearsPaid, string title)
        {
            return new ListItemViewModel
            {
                Title = title,
                CanSelect = _isUserAuthenticated,
                IsHighlighted = false,
                Indicator = ListItemIndicator.DetailsNoIdent,
                SelectionCommand = new MvxCommand(async () =>
                {
                    var didUpdate = await ShowViewModelAsChildWithResultAndCustomParameters<YearSelectionViewModel, bool>(
                        YearSelectionViewModel.YearSelectionParameters.RequestCode, 
                        new YearSelectionViewModel.YearSelectionParameters
                        {
                            YearsPaid = yearsPaid,
                            ViewType = YearSelectionViewModel.YearSelectionViewType.W2
                        });

                    if (didUpdate)
                    {
                        await UpdateData();
                    }
                }),
                SelectionStyle = ListItemSelectionStyle.Default
            };
        }

        /// <summary>
        /// The child gets a copy of the list. Only a true result refetches sections, in cached
        /// mode.
        /// </summary>
        private async Task ShowAvailabilityStatus(IEnumerable<IDateAvailable> datesAvailable)
        {
            var isUpdated = await ShowViewModelAsChildWithResultAndCustomParameters<AvailabilityStatusViewModel, bool>(
                AvailabilityStatusParameters.RequestCode, datesAvailable.ToList());

            if (!isUpdated)
            {
                return;
            }

            await FetchAndUpdateSections(false);
        }

        /// <summary>
        /// Loads work history and the country sought under a spinner, then opens the
        /// employment-history editor. Its bool result becomes the EmploymentHistory flag and the
        /// list is rebuilt from cache.
        /// </summary>
        private async Task FetchWorkHistoryAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                var loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var workHistoryResponse = await DataContext.ProfileService.GetWorkHistory();

                if (!workHistoryResponse.Succeed)
                {
                    ProcessHUDService.HideDialog(loadingDialogId);
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(workHistoryResponse.Error, GetScreenName()));
                    return;
                }

                // On failure this helper has already hidden the spinner and shown an error, and a
                // null result stops the flow.
                _countrySeekingWorkIn = await GetCountrySeekingWorkInOrShowErrorDialog(loadingDialogId);

                if (_countrySeekingWorkIn != null)
                {
                    ProcessHUDService.HideDialog(loadingDialogId);

                    var employmentHistoryParameters = new EmploymentHistoryParameters
                    {
                        WorkHistory = workHistoryResponse.Value.ToList(),
                        CountrySeekingWorkIn = _countrySeekingWorkIn
                    };

                    // The child's bool result is read as whether the employment-history area is
                    // now complete.
                    var hasSections = await ShowViewModelAsChildWithResultAndCustomParameters<EmploymentHistoryViewModel, bool>(
                        EmploymentHistoryParameters.RequestCode, employmentHistoryParameters);

                    if (HasSections)
                    {
                        _sections.EmploymentHistory = hasSections;
                    }

                    await UpdateSections(false);
                }
            });
        }

        /// <summary>
        /// The spinner is hidden right after the request, whatever the result. The skills editor
        /// opens in profile-edit mode, and its result sets the Skills flag.
        /// </summary>
        private async Task FetchSkillsAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                string loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var skillsResponse = await _profileFacade.GetSkills();
                ProcessHUDService.HideDialog(loadingDialogId);

                if (skillsResponse.Succeed)
                {
                    var list = new List<ISkill>();
                    list = skillsResponse.Value.ToList();

                    var parameters = new AddSkillsViewModel.AddSkillsParameters
                    {
                        ViewType = AddSkillsViewModel.AddSkillsViewType.AddSkillsProfileEdit,
                        Skills = list
                    };

                    var hasSections = await ShowViewModelAsChildWithResultAndCustomParameters<AddSkillsViewModel, bool>(
                        AddSkillsViewModel.AddSkillsParameters.AddSkillsRequestCode, parameters);

                    if (HasSections)
                    {
                        _sections.Skills = hasSections;
                    }

                    await UpdateSections(false);
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), skillsResponse.Error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(skillsResponse.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                }
            });
        }

        /// <summary>
        /// Needs two requests in sequence, high-school status and education records; either failure
        /// hides the spinner, shows an error and stops. The dates feature flag is passed on to the
        /// editor.
        /// </summary>
        private async Task FetchEducationAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                var loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var highSchoolResponse = await DataContext.ProfileService.GetHighSchoolCompletionStatus();
                if (!highSchoolResponse.Succeed)
                {
                    ProcessHUDService.HideDialog(loadingDialogId);

                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), highSchoolResponse.Error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(highSchoolResponse.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                    return;
                }

                var recordsResponse = await DataContext.ProfileService.GetEducationHistoryItemMethod();

                if (!recordsResponse.Succeed)
                {
                    ProcessHUDService.HideDialog(loadingDialogId);

                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), recordsResponse.Error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(recordsResponse.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                    return;
                }
                
                var isEducationDatesEnabled 
                    = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.EducationDatesEnabled);

                // The spinner is hidden only after every request and the feature check, just
                // before the editor opens.
                ProcessHUDService.HideDialog(loadingDialogId);
                var hasSections =
                    await ShowViewModelAsChildWithResultAndCustomParameters<EducationTrainingViewModel, bool>(
                        EducationParameters.RequestCode,
                        new EducationParameters
                        {
                            HighSchoolType = highSchoolResponse.Value.HighSchoolGraducateTypes,
                            EducationHistory = new List<IEducationHistoryItem>(recordsResponse.Value),
                            EducationDatesEnabled = isEducationDatesEnabled
                        });

                if (HasSections)
                {
                    _sections.EducationTraining = hasSections;
                }

                await UpdateSections(false);
            });
        }

        /// <summary>
        /// Loads references; ResponsesContainValue gives the error to show when the response has no
        /// value. The editor's result sets the References flag.
        /// </summary>
        private async Task FetchReferencesAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                string loadingDialogId =
                    ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var referenceResponse = await DataContext.ProfileService.GetReferencesMethod();
                ProcessHUDService.HideDialog(loadingDialogId);
                if (!DtoExtensions.ResponsesContainValue(out var error, referenceResponse))
                {
                    await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(error, GetScreenName()));
                    return;
                }
                
                var list = new List<IReference>();
                list = referenceResponse.Value.ToList();
                var hasSections =
                    await ShowViewModelAsChildWithResultAndCustomParameters<ReferencesViewModel, bool>(
                        ReferencesParameters.RequestCode, list);

                if (HasSections)
                {
                    _sections.References = hasSections;
                }

                await UpdateSections(false);
            });
        }

        /// <summary>
        /// The editor returns a nullable bool; null leaves the flags and the list unchanged, and
        /// any value sets the Availibility flag and rebuilds.
        /// </summary>
        private async Task FetchAvailabilityAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                string loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var availabilityResponse = await DataContext.ProfileService.GetAvailabilityMethod();
                ProcessHUDService.HideDialog(loadingDialogId);

                if (availabilityResponse.Succeed)
                {
                    var hasSections =
                        await ShowViewModelAsChildWithResultAndCustomParameters<AddAvailabilityViewModel, bool?>(
                            AddAvailabilityParameter.RequestCode, availabilityResponse.Value);

                    if (!hasSections.HasValue)
                    {
                        return;
                    }

                    if (HasSections)
                    {
                        _sections.Availibility = hasSections.Value;
                    }

                    await UpdateSections(false);
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), availabilityResponse.Error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(availabilityResponse.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                }
            });
        }

        /// <summary>
        /// Missing answers count as false: a null MeetsAgeRequirement or IsAuthorized is passed as
        /// false. A null result from the editor changes nothing.
        /// </summary>
        private async Task FetchAgreementsAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                string loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var agreementsResponse = await DataContext.ProfileService.GetAgreementsMethod();
                ProcessHUDService.HideDialog(loadingDialogId);

                if (agreementsResponse.Succeed)
                {
                    var parameters = new AppAgreementParameters
                    {
                        MeetsAgeRequirement = agreementsResponse.Value.MeetsAgeRequirement.GetValueOrDefault(),
                        IsEligible = agreementsResponse.Value.IsAuthorized.GetValueOrDefault()
                    };

                    var hasSections = await ShowViewModelAsChildWithResultAndCustomParameters<ApplicationAgreementViewModel, bool?>(
                        AppAgreementParameters.RequestCode, parameters);

                    if (!hasSections.HasValue)
                    {
                        return;
                    }

                    if (HasSections)
                    {
                        _sections.Agreement = hasSections.Value;
                    }

                    await UpdateSections(false);
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), agreementsResponse.Error);
                    var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(agreementsResponse.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                }
            });
        }

        /// <summary>
        /// Personal information is fetched only when not yet loaded; the country list and the
        /// country sought come from their caches when set. On success the spinner id goes to the
        /// editor as DialogToHideId and is not hidden here.
        /// </summary>
        private async Task FetchEditPersonlInfoAndNavigate()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                var loadingDialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

                if (_personalInformation == null)
                {
                    var personalInformation = await DataContext.ProfileService.GetPersonalInformation();

                    if (!personalInformation.Succeed)
                    {
                        ProcessHUDService.HideDialog(loadingDialogId);
                        var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), personalInformation.Error);
                        var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(personalInformation.Error).AddInstabugErrorData(instabugErrorData);
                        await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                        return;
                    }

                    _personalInformation = personalInformation.Value;
                }

                // Each helper hides the spinner and shows its own error on failure; the second
                // lookup still runs after the first fails.
                _countryList = await GetSupportedCountryListOrShowErrorDialog(loadingDialogId);
                _countrySeekingWorkIn = await GetCountrySeekingWorkInOrShowErrorDialog(loadingDialogId);

                if (_countrySeekingWorkIn != null && _countryList != null)
                {
                    await ShowViewModelAsChildWithCustomParameters<EditPersonalInformationViewModel>(
                        new PersonalInformationParameters
                        {
                            PersonalInformation = _personalInformation,
                            DialogToHideId = loadingDialogId,
                            Countries = _countryList,
                            CountrySeekingWorkIn = _countrySeekingWorkIn
                        });
                }
            });
        }

        /// <summary>
        /// Returns the cached country without a request once set. On a failed request it hides the
        /// given spinner, shows the error and returns null.
        /// </summary>
        private async Task<ICountry> GetCountrySeekingWorkInOrShowErrorDialog(string loadingDialogId)
        {
            if (_countrySeekingWorkIn != null)
            {
                return _countrySeekingWorkIn;
            }

            var countryResponse = await _profileFacade.GetCountrySeekingWorkIn();
            if (!countryResponse.Succeed)
            {
                ProcessHUDService.HideDialog(loadingDialogId);
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), countryResponse.Error);
                var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(countryResponse.Error).AddInstabugErrorData(instabugErrorData);
                await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                return null;
            }

            return countryResponse.Value;
        }

        /// <summary>
        /// Keeps only countries whose Id is in JobSearchConstants.SupportedCountryIds. A missing
        /// value or country list returns null without a dialog, which callers treat like a failure.
        /// </summary>
        private async Task<List<ICountry>> GetSupportedCountryListOrShowErrorDialog(string loadingDialogId)
        {
            if (_countryList != null)
            {
                return _countryList;
            }

            var countryResponse = await DataContext.LookupService.GetCountries();
            if (!countryResponse.Succeed)
            {
                ProcessHUDService.HideDialog(loadingDialogId);
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), countryResponse.Error);
                var parameterBuilder = new AsyncErrorDialogParametersBuilder().AddError(countryResponse.Error).AddInstabugErrorData(instabugErrorData);
                await ProcessHUDService.ShowDialogAsync(parameterBuilder.Build());
                return null;
            }

            return countryResponse.Value?.Countries?
                .Where(c => JobSearchConstants.SupportedCountryIds.Contains(c.Id)).ToList();
        }

        /// <summary>
        /// async void override, so callers of ClearViewModelData do not wait for ClearData to
        /// finish.
        /// </summary>
        public override async void ClearViewModelData()
        {
            base.ClearViewModelData();
            await ClearData();
        }

        /// <summary>
        /// Resets user-specific state and rebuilds the list. _sections is null here, so no flags
        /// are written to the cache and every completion indicator goes back to its default.
        /// </summary>
        private async Task ClearData()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
            	PullToRefreshingFlag = true;
                _countrySeekingWorkIn = null;
                _displayName = null;
                // Cleared in place first so the old rows go away even before UpdateSections swaps
                // in a new list.
                _items?.Clear();
                _sections = null;
                _userName = null;

                SetName(string.Empty, string.Empty,string.Empty);
                await UpdateSections(false);
                PullToRefreshingFlag = false;

           });
           // Raised outside the wrapper, once the clearing block has been awaited, so bindings
           // read the reset name and status values.
           this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Live data when asked for, otherwise the cached data.
        /// </summary>
        private CachedRequestMode PullLiveData(bool pullLiveData)
            => pullLiveData ? CachedRequestMode.Live : CachedRequestMode.Cached;
    }
}
