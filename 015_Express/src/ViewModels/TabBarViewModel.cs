/*
 * Runs a five-tab shell screen. The constructor loads one child view model per tab plus a
 * bottom-actions view model, and subscribes to messenger messages for badges, tab switches and
 * maintenance. Feature settings decide which tabs are blocked, and the CurrentTab setter refuses
 * blocked indices. Prepare turns a navigation hint into the starting tab and may open a job or
 * interview inside it. A self-removing PropertyChanged handler reacts once to PagesFinishedLoading
 * by running the notification and location checks, then publishes TabBarFinishedMessage.
 * OnActivated publishes TabBarReadyMessage only on the first activation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Settings;
using Express.Models;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Settings;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using MvvmCross;
using Serilog;
using Express.ViewModels.MyJobs;
using Express.ViewModels.Profile;
using Express.ViewModels.Search;
using Express.CustomExceptions;
using Express.Core.Services.Data;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.Services;
using Express.Services.Dialog.Parameters;
using Express.Core.Services.Rest;

using static System.String;

namespace Express.ViewModels
{
    [ScreenName("Tab Bar")]
    public class TabBarViewModel : BaseViewModel
    {
        //index values using to identify each tab specific messaging
        private const int SearchTabIndex = 0;
        /// <summary>
        /// The fallback loop in FeatureSettingsUpdate scans 0 through 4, so it relies on these five
        /// indices being consecutive from zero.
        /// </summary>
        private const int WatchlistTabIndex = 1;
        private const int MyJobsTabIndex = 2;
        private const int MessagesTabIndex = 3;
        private const int ProfileTabIndex = 4;

        private readonly IPermissionsService _permissionsService;
        private readonly ILocationService _locationService;
        private readonly IPresenterHelper _presenterHelper;
        private readonly IMaintenanceService _maintenanceService;
        private readonly ISweepstakeService _sweepstakeService;

        /// <summary>
        /// Each token is kept in a field because an MvvmCross messenger subscription lasts only as
        /// long as its token is referenced.
        /// </summary>
        private readonly MvxSubscriptionToken _badgeToken;
        private readonly MvxSubscriptionToken _myJobsBadgeToken;
        private readonly MvxSubscriptionToken _sectionToken;

        private readonly MvxSubscriptionToken _maintenanceToken;

        /// <summary>
        /// Backing field for InitialTabIndex; it keeps the requested tab even when CurrentTab
        /// refuses it.
        /// </summary>
        private int initialTab;

        private int _currentTab;
        /// <summary>
        /// Indices of tabs whose feature is switched off. FeatureSettingsUpdate replaces the whole
        /// list rather than editing it.
        /// </summary>
        private IList<int> _blockedTabs;
        private bool _pagesFinishedLoading;

        /// <summary>
        /// Hint value taken from the last Prepare call that had a hint.
        /// </summary>
        internal NavigationHint _navigationHint;
        /// <summary>
        /// Set after the first TabBarReadyMessage so later activations do not publish it again.
        /// </summary>
        internal bool _tabBarReadyMessageHandled;

        /// <summary>
        /// Assigned from outside and always called with a null check. It takes a tab index and
        /// closes that tab's flow, both for blocked tabs and for pop-to-root requests.
        /// </summary>
        public MvxCommand<int> CloseTabFlowCommand { get; set; }

        public override bool IsInSecuredFlow => false;

        /// <summary>
        /// The setter also pushes the value into CurrentTab. If the tab is blocked, InitialTabIndex
        /// holds the value but CurrentTab keeps its old one.
        /// </summary>
        public int InitialTabIndex 
        { 
            get => initialTab; 
            set
            {
                SetProperty(ref initialTab, value);
                CurrentTab = initialTab;
            }
        }

        /// <summary>
        /// Blocked indices are dropped without a change notification. For example, with BlockedTabs
        /// {1}, assigning 1 leaves _currentTab at its previous value.
        /// </summary>
        public int CurrentTab
        {
            get => _currentTab;
            set
            {
                if (BlockedTabs.Contains(value))
                {
                    return;
                }

                SetProperty(ref _currentTab, value);
            }
        }

        /// <summary>
        /// Only FeatureSettingsUpdate replaces this, and always with a new list, so bindings see a
        /// property change.
        /// </summary>
        public IList<int> BlockedTabs
        {
            get => _blockedTabs;
            private set => SetProperty(ref _blockedTabs, value);
        }

        public bool PagesFinishedLoading
        {
            get => _pagesFinishedLoading;
            set => SetProperty(ref _pagesFinishedLoading, value);
        }

        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public TabBarViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            IPermissionsService permissionsService,
            ISettingsService settingsService,
            ILocationService locationService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IPresenterHelper presenterHelper,
            IMaintenanceService maintenanceService,
            ISweepstakeService sweepstakeService)
            : base(
                dataContext,
                logger,
                tracker,
                settingsService,
                parameterService,
                processHUDService,
                navigationService)
        {
            _permissionsService = permissionsService;
            _locationService = locationService;
            _presenterHelper = presenterHelper;
            _maintenanceService = maintenanceService;
            _sweepstakeService = sweepstakeService;
            // Must be set before anything assigns CurrentTab, because that setter calls Contains
            // on this list.
            BlockedTabs = new List<int>();

            // Creates the needed view models for the view pager
            var viewModelLoader = Mvx.IoCProvider.Resolve<IMvxViewModelLoader>();
            ListingsViewModel =       viewModelLoader.LoadViewModel<ListingsViewModel>();
            TrackViewModel =          viewModelLoader.LoadViewModel<TrackViewModel>();
            MyJobsViewModel =         viewModelLoader.LoadViewModel<MyJobsViewModel>();
            MessagesViewModel =       viewModelLoader.LoadViewModel<MessagesViewModel>();
            ProfileViewModel =        viewModelLoader.LoadViewModel<ProfileViewModel>();

            var request = MvxViewModelRequest.GetDefaultRequest(typeof(BottomActionsViewModel));
            // Loaded through a default request with no parameters or saved state, then cast, since
            // this overload returns the base view model type.
            BottomActionsViewModel = (BottomActionsViewModel)viewModelLoader.LoadViewModel(request, null, null);

            // These handlers run on the main thread because they set bound properties.
            _myJobsBadgeToken = MessengerService.SubscribeOnMainThread<TabBarBadgeMyJobsMessage>(TabBarBadgeMyJobsHandler);
            _badgeToken = MessengerService.SubscribeOnMainThread<TabBarBadgeMessage>(TabBarBadgeMessageHandler);
            _sectionToken = MessengerService.SubscribeOnMainThread<TabBarSectionMessage>(TabBarSectionMessageHandler);
            // The async lambda lets the Task-returning handler serve as a messenger callback. Its
            // failures are caught and logged inside the handler.
            _maintenanceToken = MessengerService.SubscribeOnMainThread<MaintenanceWithParametersMessage>(async message => { await MaintenanceMessageHandler(message); });
        }

        /// <summary>
        /// Returns without touching BlockedTabs when the settings fetch failed, so the previous
        /// blocked list stays. Otherwise the list is rebuilt from scratch, so re-enabling a feature
        /// unblocks its tab.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (!message.IsFeatureSettingGetSuccessfully)
            {
                return;
            }

            List<int> blockedTabs = new List<int>();

            if (!message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.JobSearch))
            {
                blockedTabs.Add(SearchTabIndex);
            }

            if (!message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.WatchList))
            {
                blockedTabs.Add(WatchlistTabIndex);
            }

            if (!message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.MyJobs))
            {
                blockedTabs.Add(MyJobsTabIndex);
            }

            if (!message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.Messages))
            {
                blockedTabs.Add(MessagesTabIndex);
            }

            if (!message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.Profile))
            {
                blockedTabs.Add(ProfileTabIndex);
            }

            BlockedTabs = blockedTabs;

            // The user is told and the modal flow is closed first, and only then moved to the
            // lowest unblocked tab. With {0,1} blocked and tab 0 open, CurrentTab becomes 2. If
            // all five are blocked, no tab is chosen and CurrentTab stays where it was.
            if (BlockedTabs.Contains(CurrentTab))
            {
                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")));

                _presenterHelper.CloseModalFlow();

                for (int i = 0; i < 5; ++i)
                {
                    if (BlockedTabs.Contains(i))
                    {
                        continue;
                    }
                    CurrentTab = i;
                    break;
                }
            }

            // Every blocked tab's flow is closed, including when the current tab was never
            // blocked.
            foreach (int tabIndex in BlockedTabs)
            {
                CloseTabFlowCommand?.Execute(tabIndex);
            }
        }

        /// <summary>
        /// The section enum is cast straight to a tab index, so its values must match the constants
        /// above. If the target is blocked, the setter keeps the old tab, and PopToRoot then closes
        /// that old tab instead.
        /// </summary>
        private void TabBarSectionMessageHandler(TabBarSectionMessage message)
        {
            CurrentTab = (int)message.Section;

            try
            {
                if (message.PopToRoot)
                {
                    CloseTabFlowCommand?.Execute(CurrentTab);
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"Problem closing tab number {CurrentTab}. {ex.Message}");
            }
        }

        /// <summary>
        /// A null or unrecognised message is ignored. A Show state opens the maintenance screen as
        /// a modal. Any other state republishes the converted message to subscribers and logs it.
        /// Failures are only logged.
        /// </summary>
        private async Task MaintenanceMessageHandler(MaintenanceWithParametersMessage message)
        {
            if (message == null || message.RecognitionNotPossible)
            {
                return;
            }

            try
            {
                if (message.MaintenanceScreenState == MaintenanceScreenState.Show)
                {
                    await this.ShowViewModelAsModalWithCustomParameters<MaintenanceScreenViewModel>(message.ToViewModelMessage());
                }
                else
                {
                    MessengerService.Publish(message.ToViewModelMessage());
                    Logger.Information("Update MaintenanceScreen");
                }
            }
            catch (Exception e)
            {
                Logger.Error("TabBarViewModel - Problem with opening maintenance screen");
            }
        }

        /// <summary>
        /// Copies the unsubmitted-timecard flag into the bound badge property.
        /// </summary>
        private void TabBarBadgeMyJobsHandler(TabBarBadgeMyJobsMessage tabBarBadgeMyJobsMessageMessage)
        {
            ExistUnsubmittedTimecards = tabBarBadgeMyJobsMessageMessage.ExistUnsubmittedTimecards;
        }
        
        /// <summary>
        /// Only the Messages and Profile sections are handled. The Sender check stops
        /// MessagesViewModel's own badge update from making it refresh itself. A Profile badge
        /// message clears the sweepstake marker.
        /// </summary>
        private void TabBarBadgeMessageHandler(TabBarBadgeMessage obj)
        {
            if (obj.Section == TabBarSectionMessage.TabBarSections.Messages)
            {
                MessagesBadgeNumber = obj.BadgeNumber;

                // If the message didn't come from the messages view model - refresh data
                if (!(obj.Sender is MessagesViewModel))
                {
                    MessagesViewModel.RefreshData();
                }
            }
            else if (obj.Section == TabBarSectionMessage.TabBarSections.Profile)
            {
                IsSweepstakeOn = false;
            }
        }

        private bool _existUnsubmittedTimecards;

        public bool ExistUnsubmittedTimecards
        {
            get => _existUnsubmittedTimecards;
            set => SetProperty(ref _existUnsubmittedTimecards, value);
        }

        private int _messagesBadgeNumber;
        /// <summary>
        /// MessagesBadge is computed from this number, so its change is raised here by hand.
        /// </summary>
        public int MessagesBadgeNumber
        {
            get => _messagesBadgeNumber;
            set
            {
                SetProperty(ref _messagesBadgeNumber, value);
                RaisePropertyChanged(() => MessagesBadge);
            }
        }

        public string MessagesBadge => MessagesBadgeNumber.ToString();

        private bool _isSweepstakeOn;
        public bool IsSweepstakeOn
        {
            get => _isSweepstakeOn;
            set => SetProperty(ref _isSweepstakeOn, value);
        }

        /// <summary>
        /// The badge is set from the current NewNotificationsCount before the cached data loads, so
        /// it shows the count as it was before that load.
        /// </summary>
        public async Task CheckForMessages()
        {
            Logger.Debug("EXPR - Checking for messages");

            MessagesBadgeNumber = MessagesViewModel.NewNotificationsCount;
            await MessagesViewModel.GetCachedData();
        }

        /// <summary>
        /// async void override, so every failure must go through the catch below. Null parameters
        /// or a missing hint return early, leaving the tab untouched. Each known hint selects a
        /// tab, and job hints with a key also open that job in the chosen state.
        /// </summary>
        public override async void Prepare(object parameters)
        {
            try
            {
                var tabBarParameters = parameters as TabBarParameters;
                var navHint = tabBarParameters?.NavigationHintResponse;

                if (tabBarParameters == null)
                {
                    return;
                }

                if (tabBarParameters.WasLoggedOut)
                {
                    // Thrown on purpose so that a logged-out start reaches
                    // HandleUnhandledServiceException as an Unauthorized token failure.
                    throw new RefreshTokenInvalidException(System.Net.HttpStatusCode.Unauthorized);
                }

                if (navHint == null)
                {
                    return;
                }

                _navigationHint = navHint.NavigationHintValue;

                switch (_navigationHint)
                {
                    case NavigationHint.JobSearch:
                        InitialTabIndex = SearchTabIndex;
                        break;

                    case NavigationHint.MyJobsActive:
                        InitialTabIndex = MyJobsTabIndex;
                        break;

                    case NavigationHint.MyJobDetails:
                        InitialTabIndex = MyJobsTabIndex;
                        if (!navHint.Key.IsNullOrEmpty())
                        {
                            await MyJobsViewModel.ShowMyJob(navHint.Key, MyJobState.JobDetails);
                        }
                        break;

                    case NavigationHint.MyJobSchedule:
                        InitialTabIndex = MyJobsTabIndex;
                        if (!navHint.Key.IsNullOrEmpty())
                        {
                            await MyJobsViewModel.ShowMyJob(navHint.Key, MyJobState.JobSchedule, navHint.FirstShiftDate);
                        }
                        break;

                    case NavigationHint.MyJobLocation:
                        InitialTabIndex = MyJobsTabIndex;
                        if (!navHint.Key.IsNullOrEmpty())
                        {
                            await MyJobsViewModel.ShowMyJob(navHint.Key, MyJobState.JobLocation);
                        }
                        break;

                    case NavigationHint.InterviewDetails:
                        InitialTabIndex = MessagesTabIndex;
                        // Only a numeric key opens the interview. "42" opens interview 42, while
                        // "abc" just selects the Messages tab.
                        if (!navHint.Key.IsNullOrEmpty() && int.TryParse(navHint.Key, out int interviewId))
                        {
                            await MessagesViewModel.ShowInterviewDetails(interviewId,false);
                        }
                        break;
                    // Any other hint, including ones added later to the enum, starts on the Search
                    // tab.
                    default:
                        InitialTabIndex = SearchTabIndex;
                        break;
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// One-shot flags. The location flag stops the permission flow from running twice; the
        /// notification flag is only read here and is set elsewhere.
        /// </summary>
        public bool CheckedForLocationPermissions { get; set; }
        public bool CheckedForNotificationPermissions { get; set; }

        /// <summary>
        /// The flag is set before awaiting, so a second call made while the check is still running
        /// skips it.
        /// </summary>
        public async Task HandleLocationPermission()
        {
            if (!CheckedForLocationPermissions)
            {
                CheckedForLocationPermissions = true;
                await CheckLocationPermissions();
            }
        }

        private ListingsViewModel _listingViewModel;
        private TrackViewModel _trackViewModel;
        private ProfileViewModel _profileViewModel;
        private MyJobsViewModel _myJobsViewModel;
        private MessagesViewModel _messagesViewModel;

        public ListingsViewModel ListingsViewModel
        {
            get => _listingViewModel;
            set => SetProperty(ref _listingViewModel, value);
        }

        public TrackViewModel TrackViewModel
        {
            get => _trackViewModel;
            set => SetProperty(ref _trackViewModel, value);
        }
        
        public ProfileViewModel ProfileViewModel
        {
            get => _profileViewModel;
            set => SetProperty(ref _profileViewModel, value);
        }

        public MyJobsViewModel MyJobsViewModel
        {
            get => _myJobsViewModel;
            set => SetProperty(ref _myJobsViewModel, value);
        }

        public MessagesViewModel MessagesViewModel
        {
            get => _messagesViewModel;
            set => SetProperty(ref _messagesViewModel, value);
        }

        /// <summary>
        /// Reads the when-in-use location status. Disabled shows a dismiss-only message without
        /// prompting. Unknown prompts, and if granted, shows a follow-up dialog. Both then join the
        /// Denied/Granted/Restricted branch, which notifies the listings and handles location
        /// alerts.
        /// </summary>
        private async Task CheckLocationPermissions()
        {
            PermissionStatus status = await _permissionsService.GetPermissionStatusAsync<Permissions.LocationWhenInUse>();

            switch (status)
            {
                case PermissionStatus.Disabled:
                    await ProcessHUDService.ShowDialogDismissibleOnlyByUserAsync(
                        new AsyncOkDialogParameters(
                            GetTranslation("LocationServiceDisabledMessage"))
                        { Type = DialogState.FriendlyMessage });

                    // No permission request is made here, since location services are off at the
                    // device level.
                    goto case PermissionStatus.Denied;

                case PermissionStatus.Unknown:
                    await _permissionsService.RequestPermission<Permissions.LocationWhenInUse>();

                    if (await _permissionsService.IsPermissionGranted<Permissions.LocationWhenInUse>())
                    {
                        await HandleLocationServicesGranted();
                    }
                    // After the permission prompt, and the follow-up dialog when granted, control joins the same
                    // shared branch as every other known status, whatever the user chose.
                    goto case PermissionStatus.Denied;

                // Any status not named in this switch throws, and the exception goes to the
                // caller.
                default:
                    throw new ArgumentOutOfRangeException();
                
                // ReSharper disable once SwitchStatementMissingSomeCases
                case PermissionStatus.Denied:
                case PermissionStatus.Granted:
                case PermissionStatus.Restricted:
            
                    await ListingsViewModel.OnLocationPermissionSet();
                    await HandleLocationIssues();
            
                    break;
            }
        }

        /// <summary>
        /// Granted permission does not mean device location is on. The service check picks between
        /// a confirmation and the disabled-services message.
        /// </summary>
        private async Task HandleLocationServicesGranted()
        {
            bool gpsEnabled = await _locationService.IsEnabledAsync();

            if (gpsEnabled)
            {
                await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("LocationEnabled")));
            }
            else
            {
                await ProcessHUDService.ShowDialogDismissibleOnlyByUserAsync(
                    new AsyncOkDialogParameters(
                        GetTranslation("LocationServiceDisabledMessage"))
                    { Type = DialogState.FriendlyMessage });
            }
        }

        /// <summary>
        /// With no location alert showing, it either opens the job search filter or refreshes the
        /// listings. With an alert showing, it hides the alert only when the Search tab is open and
        /// no keywords are typed.
        /// </summary>
        private async Task HandleLocationIssues()
        {
            if (!await ProcessHUDService.IsAlreadyAlertingUserAboutIssueAsync(ProcessHUDAlertType.Location))
            {
                if (await ShouldDisplayJobSearchFilter())
                {
                    await ShowJobSearchFilterIfOnSearchTab();
                }
                else
                {
                    await ListingsViewModel.OnLocationPermissionSet();
                }
            }
            else if (_currentTab == (int)TabBarSectionMessage.TabBarSections.Search && string.IsNullOrEmpty(ListingsViewModel.PlainTextKeywords))
            {
                ProcessHUDService.HideAlert(ProcessHUDAlertType.Location);
            }
        }

        //Subscribe to been notified when IPagesService tells us it has finished loading (See XAML for more info)
        private System.ComponentModel.PropertyChangedEventHandler GetPagesFinishedLoadingPropertyChangedHandler()
        {
            System.ComponentModel.PropertyChangedEventHandler handler = null;

            handler = new System.ComponentModel.PropertyChangedEventHandler(async (sender, e) =>
            {
                if (e.PropertyName != nameof(PagesFinishedLoading))
                {
                    return;
                }

                try
                {
                    // The HUD is given the current listing responses before any alert decision is
                    // made.
                    ProcessHUDService.AddListingsFound(ListingsViewModel.AllResponses);

                    if (!ProcessHUDService.IsAlreadyAlertingUserAbout(ProcessHUDAlertType.Notification)
                        && CheckedForNotificationPermissions)
                    {
                        await ProcessHUDService.ShowAndHideAlertAsync(ProcessHUDAlertType.Notification);
                    }

                    // The first run does the full permission flow; later runs only check for
                    // location issues.
                    if (!CheckedForLocationPermissions)
                    {
                        CheckedForLocationPermissions = true;

                        await CheckLocationPermissions();
                    }
                    else
                    {
                        await HandleLocationIssues();
                    }
                }
                finally
                {
                    //Now that we have completed the initial load of the view - unsubscribe from this event since we do not 
                    //have a situation in the UI where we intentionally want to move the pager back to the first position
                    PropertyChanged -= handler;
                    // The finally block makes sure the handler is removed and the finished message
                    // is published, even if a check throws.
                    MessengerService.Publish(new TabBarFinishedMessage());
                }
            });

            return handler;
        }

        /// <summary>
        /// Does nothing unless the Search tab is current. The sweepstake service is started only
        /// after the filter call has been awaited.
        /// </summary>
        private async Task ShowJobSearchFilterIfOnSearchTab()
        {
            if (_currentTab == (int)TabBarSectionMessage.TabBarSections.Search)
            {
                await ListingsViewModel.ShowJobSearchFilter();
                await _sweepstakeService.Start();
            }
        }

        /// <summary>
        /// Skips the message when it is null or a sweepstake view is already visible. On the
        /// Profile tab it forces a profile update; on any other tab it raises the sweepstake
        /// marker. The base handler then runs in both cases.
        /// </summary>
        protected override async Task SweepstakeMessageHandler(ShowSweepstakeMessage message)
        {
            if (message == null || StaticSettings.SweepstakeViewIsVisible)
            {
                return;
            }

            var tab = CurrentTab;
            if (tab == (int)TabBarSectionMessage.TabBarSections.Profile)
                MessengerService.Publish(new ForceUpdateMessage<ProfileViewModel>(this));
            else
                IsSweepstakeOn = true;

            await base.SweepstakeMessageHandler(message);
        }

        /// <summary>
        /// A saved location means no filter is needed. Otherwise the filter shows unless permission
        /// and GPS are both on. For example, permission granted with GPS off returns true.
        /// </summary>
        private async Task<bool> ShouldDisplayJobSearchFilter()
        {
            if ((await _locationService.GetLatestSavedLocationsAsync(1)).FirstOrDefault() != null)
            {
                return false;
            }

            bool isLocationServicePermissionGranted = await _permissionsService.IsPermissionGranted<Permissions.LocationWhenInUse>();
            bool isGpsEnabled = await _locationService.IsEnabledAsync();

            return !(isLocationServicePermissionGranted && isGpsEnabled);
        }

        /// <summary>
        /// The base call always runs. Only the publish is limited to the first activation.
        /// </summary>
        public override async void OnActivated()
        {
            base.OnActivated();

            if (_tabBarReadyMessageHandled)
            {
                return;
            }

            MessengerService.Publish(new TabBarReadyMessage(this));
            _tabBarReadyMessageHandled = true;
        }

        private BottomActionsViewModel _bottomActionViewModel;
        public BottomActionsViewModel BottomActionsViewModel
        {
            get => _bottomActionViewModel;
            set => SetProperty(ref _bottomActionViewModel, value);
        }

        /// <summary>
        /// True when the current tab's child view model implements ISecuredScreen. An index outside
        /// 0 to 4 returns false.
        /// </summary>
        public bool IsCurrentTabSecured()
        {
            switch (_currentTab)
            {
                case SearchTabIndex:
                    return ListingsViewModel is ISecuredScreen;
                case WatchlistTabIndex:
                    return TrackViewModel is ISecuredScreen;
                case MyJobsTabIndex:
                    return MyJobsViewModel is ISecuredScreen;
                case MessagesTabIndex:
                    return MessagesViewModel is ISecuredScreen;
                case ProfileTabIndex:
                    return ProfileViewModel is ISecuredScreen;
                default:
                    return false;
            }
        }
    }
}
