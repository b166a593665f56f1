/*
 * Drives the search screen, which shows jobs or offices on a map and in a list, and keeps the
 * selection, map/list state and result collections in step with a shared search handler. The
 * handler's events carry data through here: started and canceled toggle FetchingSearchResults, and
 * finished runs UpdateBottomListResults. That calls UpdateJobs or UpdateOffices, which filter by
 * radius, wrap, sort and publish AllResponses and ListResponses. OnListResponsesChange then copies
 * ListResponses into JobSearchTableViewModel. Selecting a cluster or office moves CurrentMapState
 * between its "All" and "Focused" values. Messenger messages from the bottom action bar drive
 * save, delete, share, apply and directions. JobSearchTableViewModel must be assigned before
 * selections, result updates or bottom actions run, because most of them use it without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Configuration.Ids;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Helpers.Errors;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Serilog;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using MvvmCross.WeakSubscription;
using Express.Models.Full;
using Express.Models.Search;
using Express.Models.Shared;
using Express.Core.Services.Data;
using Express.MapUtilities;
using Express.Services.Facade;
using Express.Services.Dialog;
using Express.Services.Support;
using Newtonsoft.Json;
using Plugin.Calendars;
using Express.Services.Dialog.Parameters;
using Express.Services;
using MvvmCross.Plugin.Messenger;
using Express.Helpers.FilterHelper;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.Models.Helpers;
using Express.ViewModels.Search;
using Express.Converters;
using Express.Extensions;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.ContextualHelp;
using Express.Services.ContextualHelp.Impl;
using Express.Services.Resgistry;

namespace Express.ViewModels.Search
{
    /// <summary>
    /// Holds all search-screen state. The base JobApplyViewModel supplies the data context,
    /// messenger, dialog service, translations and apply flow used below, and the two interfaces
    /// expose contextual-help positions and a state-changed callback.
    /// </summary>
    [ScreenName("Search Screen")]
    public class ListingsViewModel : JobApplyViewModel, IListingsContextualViewModel, IContextualHelpViewModel
    {
        /// <summary>
        /// Id under which the empty-result dialog is shown. UpdateJobs and UpdateOffices check it
        /// with IsDialogUp to avoid stacking a second copy, and FeatureSettingsUpdate hides it by
        /// the same id.
        /// </summary>
        private const string _noItemsToDisplayDialogMessageId = "NoItemsToDisplayDialogMessageId";
        /// <summary>
        /// Id passed when the no-connectivity dialog is shown for a cached fallback result in
        /// SearchHandler_OnSearchFinishedAsync.
        /// </summary>
        private const string _noInternetConnectivityDialogMessageId = "NoIinternetConnectivityDialogMessageId";

        #region fields

        private readonly IShareService _shareService;
        private readonly IFeatureSettingsService _featureSettingsService;
        private readonly ILocationService _locationService;
        private readonly IMapService _mapService;
        private readonly IMapNavigationService _mapNavigationService;
        private readonly ISearchHandler _searchHandler;
        private readonly ISearchResponseSorter _searchResponseSorter;
        private readonly ISearchResponseFilter _searchResponseFilter;
        private readonly ISearchSettingsService _searchSettingsService;
        private readonly ISweepstakeService _sweepstakeService;
        private readonly ISettingsService _settingsService;
        private readonly IPermissionsService _permissionsService;

        /// <summary>
        /// Created in EnableMessageTokens and disposed in DisableMessageTokens, so bottom-action
        /// messages are handled only while tokens are enabled.
        /// </summary>
        private MvxSubscriptionToken _bottomActionToken;
        /// <summary>
        /// Created once in the constructor and kept in a field so the
        /// UpdateListingsViewItemsMessage subscription stays alive for the view model's lifetime.
        /// </summary>
        private MvxSubscriptionToken _updateListingsToken;

        /// <summary>
        /// Last value passed to UpdateData. UpdateDataAndReloadView fetches from cache when it is
        /// false and live when it is true.
        /// </summary>
        private bool _shouldFetchLive;
        /// <summary>
        /// Gates fetching: OnActivated returns before any fetch and UpdateDataAndReloadView skips
        /// its fetch while this is false. OnLocationPermissionSet sets it to true.
        /// </summary>
        private bool _locationPermissionSet;
        private bool _showSearchFields = true;
        /// <summary>
        /// Becomes true after the first finished search; until then GetKeywordsPosition returns
        /// null so the keywords hint is not offered.
        /// </summary>
        private bool _firstJobSearchFinished;
        
        /// <summary>
        /// Criteria returned by the job search filter screen. It is null when that screen returns
        /// nothing, and the error path of ShowJobSearchFilter resets it to null.
        /// </summary>
        private IJobSearchCriteria _jobSearchCriteria;

        private string _officeBackgroundImagePath;
        private bool _showOfficeBackground;

        /// <summary>
        /// Set just before navigating to the filter or refine screen. The next OnActivated, which
        /// happens on returning, clears it and returns early so the returning screen's own handling
        /// is not followed by a second refresh.
        /// </summary>
        private bool _isBackFromNavigationTask;
        private bool _isSearchModeToggleVisible;
        private bool _fetchingSearchResults;
        /// <summary>
        /// Starts at MapAllSearchResults in the constructor; the map/list state machine in
        /// ChangeListVisibility, ShowAllOffers and ShowFocusedOffers moves it from there.
        /// </summary>
        private MapState _currentMapState;
        private ObservableCollection<Cluster> _clusters;
        private ObservableCollection<ResponsePoint> _offices;
        private OfficeResponseViewModel _selectedOffice;
        private Cluster _selectedJobCluster;
        private string _numberOfResponsesTitle;
        private string _locationName;
        private string _resultsFoundTitle;
        private string _numberOfSearchRadius;
        private string _searchRadiusTitle;
        private bool _radiusButtonEnabled;
        private bool _refineEnabled;
        private JobSearchTableViewModel _searchTableViewModel;
        /// <summary>
        /// Every result after radius filtering and sorting; map clusters and office points are
        /// built from this collection.
        /// </summary>
        private ObservableCollection<ISearchResponseViewModel> _allResponses;
        /// <summary>
        /// The subset shown in the list. It equals AllResponses when nothing is selected, and holds
        /// only the jobs of the selected cluster or only the selected office otherwise.
        /// </summary>
        private ObservableCollection<ISearchResponseViewModel> _listResponses;
        private string _plainTextKeywords;
        private string _currentRefineModeText;
        private ICoordinates _currentMapPosition;
        private string _searchModeIndicatorImageName;
        private bool _showCurrentLocationMarker;
        private readonly IContextualHelpService _contextualHelpService;

        /// <summary>
        /// The search-mode toggle can be opened only on a map state and only while no search is
        /// running.
        /// </summary>
        private bool ChangeSearchModeToggleCommandEnabled => !FetchingSearchResults && (CurrentMapState == MapState.MapAllSearchResults || CurrentMapState == MapState.MapFocusedSearchResults);
        #endregion

        #region ctor
        /// <summary>
        /// Stores the services, creates the collections before anything reads them, subscribes to
        /// the search handler's events weakly so the handler does not keep this view model alive,
        /// and builds the commands. SearchMode is read from general settings here and written
        /// through the setter, which also sets the mode icon.
        /// </summary>
        public ListingsViewModel(
            IDataContext dataContext,
            IProfileFacade profileFacade,
            IAuthenticationFacade authenticationFacade,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IShareService shareService,
            IAccountService accountService,
            IContextualHelpService contextualHelpService,
            IFeatureSettingsService featureSettingsService,
            IPermissionsService permissionsService,
            IMapNavigationService mapNavigationService,
            IContactService contactService,
            ILocationService locationService,
            IMapService mapService,
            ISearchHandler searchHandler,
            ISearchResponseSorter searchResponseSorter,
            ISearchResponseFilter searchResponseFilter,
            ISearchSettingsService searchSettingsService,
            ISweepstakeService sweepstakeService) :
            base(dataContext, profileFacade, authenticationFacade, logger, tracker, settingsService, parameterService,
          processHUDService, navigationService, contactService, accountService)
        {
            _mapNavigationService = mapNavigationService;
            _shareService = shareService;
            _featureSettingsService = featureSettingsService;
            _currentMapState = MapState.MapAllSearchResults;
            _contextualHelpService = contextualHelpService;
            _locationService = locationService;
            _mapService = mapService;
            _settingsService = settingsService;
            _searchHandler = searchHandler;
            _searchResponseSorter = searchResponseSorter;
            _searchResponseFilter = searchResponseFilter;
            _searchSettingsService = searchSettingsService;
            _sweepstakeService = sweepstakeService;
            _permissionsService = permissionsService;

            // Must exist before UpdateAvailableResultsTitle below reads ListResponses.Count; it is
            // assigned to the field directly so OnListResponsesChange does not run yet.
            _listResponses = new ObservableCollection<ISearchResponseViewModel>();
            Clusters = new ObservableCollection<Cluster>();
            Offices = new ObservableCollection<ResponsePoint>();

            // Subscribe to search events
            _searchHandler.WeakSubscribe(nameof(ISearchHandler.SearchDataClearedEvent), SearchHandler_OnDataCleared);
            // Started and canceled only toggle FetchingSearchResults, which in turn gates Refine,
            // the mode toggle and repeated fetches in UpdateDataAndReloadView and
            // OnLocationPermissionSet.
            _searchHandler.WeakSubscribe(nameof(ISearchHandler.SearchStartedEvent), SearchHandler_OnSearchStarted);
            _searchHandler.WeakSubscribe<ISearchHandler, SearchUpdateEventArgs>(nameof(ISearchHandler.SearchUpdateEvent), SearchHandler_OnSearchUpdated);
            _searchHandler.WeakSubscribe(nameof(ISearchHandler.SearchCanceledEvent), SearchHandler_OnSearchCanceled);
            _searchHandler.WeakSubscribe<ISearchHandler, SearchFinishedEventArgs>(nameof(ISearchHandler.SearchFinishedEvent), SearchHandler_OnSearchFinishedAsync);

            // Going through the setter runs RemoveSelection; nothing is selected yet, so both
            // deselect methods return early (DeselectOffice after clearing the background fields).
            SearchMode = _settingsService.SearchMode;

            // Both titles use the initial MapAllSearchResults state: the count of the still-empty
            // list, "0", and the radius from search settings.
            UpdateAvailableResultsTitle();
            UpdateSearchRadiusTitle();

            ShowJobSearchFilterCommand = new MvxAsyncCommand(ShowJobSearchFilter);
            ChangeSearchModeToggleVisibilityCommand = new MvxCommand(ChangeSearchModeToggleVisibility, () => ChangeSearchModeToggleCommandEnabled);
            ChangeSearchModeToJobsCommand = new MvxAsyncCommand(ChangeSearchModeToJobs);
            ChangeSearchModeToOfficesCommand = new MvxAsyncCommand(ChangeSearchModeToOffices);
            ShowJobsBackCommand = new MvxCommand(() => ChangeListVisibility(true));
            HideShowListCommand = new MvxCommand(() => ChangeListVisibility(false));
            // RefineEnabled and FetchingSearchResults raise a change for RefineCommand in their
            // setters, so bindings can re-query this condition.
            RefineCommand = new MvxAsyncCommand(DoRefine, () => RefineEnabled && !FetchingSearchResults);
            CenterMapCommand = new MvxCommand(async () => await DoCenterMap());
            // Enabled only in office mode with an office selected; the SelectedOffice setter
            // raises a change for this command.
            ShowSelectedOfficeCommand = new MvxCommand(DoShowSelectedOffice, () => IsOfficeSelected);
            // Any UpdateListingsViewItemsMessage re-runs the handler's fetch without new criteria;
            // exceptions are routed through the base error wrapper rather than escaping the
            // messenger callback.
            _updateListingsToken = MessengerService.Subscribe<UpdateListingsViewItemsMessage>(async (m) => await ExecuteInCatchBlockWithErrorHandling(async () =>
                 await _searchHandler.Fetch(null, false, false)
            ));
        }

        /// <summary>
        /// Forwards the selected office to the table's item-selected command, so showing it follows
        /// the same path as tapping that office in the list.
        /// </summary>
        private void DoShowSelectedOffice()
        {
            JobSearchTableViewModel.ItemSelectedCommand.Execute(SelectedOffice);
        }
        #endregion

        #region lifecycle

        /// <summary>
        /// Stored in ISettingsService rather than in a field, so the zoom survives new instances;
        /// HandleRefine resets the stored zoom levels when the radius changes.
        /// </summary>
        public float LastZoomLevel
        {
            get => _settingsService.MapLastZoomLevel;
            set
            {
                _settingsService.MapLastZoomLevel = value;
                RaisePropertyChanged(() => LastZoomLevel);
            }
        }

        public string OfficeBackgroundImagePath
        {
            get
            {
                return _officeBackgroundImagePath;
            }
            set
            {
                SetProperty(ref _officeBackgroundImagePath, value);
            }
        }

        public bool ShowOfficeBackground
        {
            get
            {
                return _showOfficeBackground;
            }
            set
            {
                SetProperty(ref _showOfficeBackground, value);
            }
        }

        /// <summary>
        /// Supplied by the view; SelectOffice asks for a banner image of this width, and uses 0
        /// when no callback is set.
        /// </summary>
        public Func<int> GetHeaderOfficeImageWidth { get; set; }

        /// <summary>
        /// Runs on every activation except the first one after returning from the filter or refine
        /// screen. The order is: radius title, mode sync, handler activation, location marker,
        /// contextual help, feature settings, then a cached reload. That reload happens only once
        /// location permission has been requested.
        /// </summary>
        public override async void OnActivated()
        {
            base.OnActivated();

            if (_isBackFromNavigationTask)
            {
                _isBackFromNavigationTask = false;
                return;
            }

            UpdateSearchRadiusTitle();

            SearchMode searchMode = _settingsService.SearchMode;
            // SearchMode reads the search settings service while this value comes from
            // ISettingsService. A difference means the mode was changed through the general
            // settings, and ChangeSearchMode switches, refetches and writes both stores back into
            // agreement.
            if (SearchMode != searchMode)
            {
                ChangeSearchMode(searchMode);
                UpdateAvailableResultsTitle();
            }

            // The handler is told whether this screen is active.
            _searchHandler.IsActive = IsActivated;

            ShowCurrentLocationMarker = await _locationService.IsEnabledAsync();
            _contextualHelpService.Process(this);
            ContextualHelpStateChanged?.Invoke();

            await ExecuteInCatchBlockWithErrorHandling(() => _featureSettingsService.RefreshFeatureSettings(DataContext));

            // Only checks whether the location permission was ever requested, not whether it was
            // granted; without a request no search is started from here.
            _locationPermissionSet = await _permissionsService.WasPermissionRequested<Xamarin.Essentials.Permissions.LocationWhenInUse>();

            if (!_locationPermissionSet)
            {
                return;
            }

            // The user location update is posted to the main thread.
            InvokeOnMainThread(async () => await _searchHandler.UpdateUserLocationIfRequired(), true);

            // Publishes a centering message first, then asks the handler for cached data; the
            // results arrive through SearchHandler_OnSearchFinishedAsync.
            await ReloadJobsFromLocalCache();
        }

        /// <summary>
        /// Passes the criteria chosen on the filter screen to the handler, which starts a new
        /// search with them.
        /// </summary>
        private async Task FetchDataIfUserChangeCriteria()
        {
            await _searchHandler.Fetch(_jobSearchCriteria);
        }

        public override void OnDeactivated()
        {
            _contextualHelpService.Stop(this);
            base.OnDeactivated();
        }

        /// <summary>
        /// Adds the bottom-action subscription on top of the base tokens; DisableMessageTokens
        /// disposes it before calling the base.
        /// </summary>
        protected override void EnableMessageTokens()
        {
            base.EnableMessageTokens();
            _bottomActionToken = MessengerService.Subscribe<BottomActionsMessage>(async (msg) => await BottomActionHandler(msg));
        }

        /// <summary>
        /// Records the live flag after the base update so the next UpdateDataAndReloadView chooses
        /// between a cached and a live fetch.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);
            _shouldFetchLive = live;
        }

        /// <summary>
        /// The true flag asks listeners of JobFetchResultMessage to center on the results when they
        /// arrive.
        /// </summary>
        private async Task ReloadJobsFromLocalCache()
        {
            SendMessageAboutFetchingResult(true);
            await _searchHandler.Fetch(cached: true);
        }

        /// <summary>
        /// Called after a save or delete. It skips the fetch while permission has not been
        /// requested or a search is already running, so a second fetch is not stacked on a running
        /// one.
        /// </summary>
        private async Task UpdateDataAndReloadView()
        {
            await UpdateData();
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                if (_locationPermissionSet && !FetchingSearchResults)
                {
                    await _searchHandler.Fetch(cached: !_shouldFetchLive);
                }
            });
        }

        /// <summary>
        /// Reacts only to successful feature-setting loads: refreshes RefineEnabled, and hides the
        /// empty-result dialog when the job search feature is off.
        /// </summary>
        protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
        {
            if (!message.IsFeatureSettingGetSuccessfully)
            {
                return;
            }

            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                RefineEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.JobSearchRefine);

                if (!(await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.JobSearch)))
                {
                    ProcessHUDService.HideDialog(_noItemsToDisplayDialogMessageId);
                }
            });
        }

        protected override void DisableMessageTokens()
        {
            _bottomActionToken?.Dispose();
            base.DisableMessageTokens();
        }

        /// <summary>
        /// Clears selection first, while SearchMode still tells which kind is selected, then the
        /// handler results, the table, and the keyword and location texts, before the base clears
        /// its own data.
        /// </summary>
        public override void ClearViewModelData()
        {
            if (SearchMode == SearchMode.Offices)
            {
                DeselectOffice();
            }

            _searchHandler.ClearResults();
            JobSearchTableViewModel.ClearViewModelData();

            LocationName = null;
            PlainTextKeywords = null;
            base.ClearViewModelData();
        }
        #endregion

        #region Commands

        public ICommand ShowJobSearchFilterCommand { get; }
        public ICommand ChangeSearchModeToggleVisibilityCommand { get; }
        public ICommand ChangeSearchModeToJobsCommand { get; }
        public ICommand ChangeSearchModeToOfficesCommand { get; }
        public ICommand ShowJobsBackCommand { get; }
        public ICommand RefineCommand { get; }
        public ICommand ShowSelectedOfficeCommand { get; }
        public ICommand HideShowListCommand { get; }
        public ICommand CenterMapCommand { get; }
        /// <summary>
        /// Each read of these three properties builds a new command object; they carry the map
        /// altitude or no argument to the cluster and office updates.
        /// </summary>
        public ICommand RestoreAndUpdateClustersCommand => new MvxCommand<double>(OnRestoreAndUpdateClusters);
        public ICommand UpdateClustersCommand => new MvxCommand<double>(OnUpdateClusters);
        public ICommand UpdateOfficesCommand => new MvxCommand(OnUpdateOffices);

        private void ChangeSearchModeToggleVisibility()
        {
            IsSearchModeToggleVisible = !IsSearchModeToggleVisible;
            RaisePropertyChanged(() => IsSearchModeToggleVisible);
        }

        private async Task ChangeSearchModeToJobs()
        {
            await ChangeSearchMode(SearchMode.Jobs);
        }

        private async Task ChangeSearchModeToOffices()
        {
            await ChangeSearchMode(SearchMode.Offices);
        }

        /// <summary>
        /// Hides the toggle and refetches only when the mode really changes, but raises SearchMode
        /// and IsOnOfficeSearchMode either way so the bindings refresh.
        /// </summary>
        private async Task ChangeSearchMode(SearchMode clickedSearchMode)
        {
            IsSearchModeToggleVisible = false;
            if (SearchMode != clickedSearchMode)
            {
                await ChangeListingsSearchMode(clickedSearchMode);
            }

            RaisePropertyChanged(() => SearchMode);
            RaisePropertyChanged(() => IsOnOfficeSearchMode);
        }

        /// <summary>
        /// Opens the filter screen and waits for its result. A returned criteria clears the
        /// selection, starts a search with it and shows its keywords. The two trailing delegates,
        /// handed to the base error wrapper, restore the search fields and drop the stored
        /// criteria.
        /// </summary>
        public async Task ShowJobSearchFilter()
        {
            // The table selection and bottom bar are cleared before leaving, so the screen does
            // not return with stale selected rows.
            DeselectItemsAndHideBottomActionsTab();
            ShowSearchFields = false;
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                JobSearchFilterParameters parameters = new JobSearchFilterParameters
                {
                    SearchMode = SearchMode,
                    LocationTitle = LocationName,
                    ResolvedAddress = _searchHandler.Result?.Address
                };

                // Set before navigating because coming back reactivates this view model, and
                // OnActivated must then skip its own refresh.
                _isBackFromNavigationTask = true;

                _jobSearchCriteria = await ShowViewModelWithResultAndCustomParameters<JobSearchFilterViewModel, IJobSearchCriteria>(JobSearchFilterParameters.RequestCode, parameters);

                ShowSearchFields = true;

                if (_jobSearchCriteria != null)
                {
                    RemoveSelection();

                    await FetchDataIfUserChangeCriteria();
                    PlainTextKeywords = _jobSearchCriteria.Keywords.KeywordsToString();
                }
            }, () => ShowSearchFields = true, () => _jobSearchCriteria = null);
        }

        /// <summary>
        /// Chooses the deselect method by the current mode, since only one kind of selection is
        /// meaningful per mode.
        /// </summary>
        private void RemoveSelection()
        {
            if (IsOnOfficeSearchMode)
            {
                DeselectOffice();
            }
            else
            {
                DeselectCluster();
            }
        }

        /// <summary>
        /// Tapping the already selected cluster (compared with ==) deselects it. Otherwise the
        /// cluster is stored before the reload starts, so UpdateJobs filters the list to that
        /// cluster. The map then moves to its focused state.
        /// </summary>
        public void SelectCluster(Cluster cluster)
        {
            if (cluster == SelectedJobCluster)
            {
                DeselectCluster();
                return;
            }

            SelectedJobCluster = cluster;
            // The reload is started without waiting, so the lines after it run before the list has
            // been rebuilt.
            ReloadBottomListResults();
            _searchTableViewModel.DeselectAll();
            ShowFocusedOffers();
            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.JobMarkerCheck);
        }

        /// <summary>
        /// Does nothing when no cluster is selected; otherwise clears the table selection, returns
        /// to the "All" map state and rebuilds the full list.
        /// </summary>
        public void DeselectCluster()
        {
            if (this.SelectedJobCluster == null)
            {
                return;
            }
            _searchTableViewModel.DeselectAll();
            SelectedJobCluster = null;
            ShowAllOffers();
            ReloadBottomListResults();
        }

        /// <summary>
        /// Tapping an office at the same coordinates as the selected one deselects it. Otherwise
        /// the office becomes selected, its banner is shown from a stored path or fetched, and the
        /// list and map switch to the focused state.
        /// </summary>
        public void SelectOffice(OfficeResponseViewModel officeModel)
        {
            if (officeModel.Coordinates?.AreEqual(SelectedOffice?.Coordinates) == true)
            {
                DeselectOffice();
                return;
            }

            // Taken before the asynchronous lambda so the image request uses the same service
            // instance.
            IOfficesService officesService = DataContext.OfficesService;
            SelectedOffice = officeModel;

            // With no stored image path the background is hidden and the image is fetched. The
            // fetch is started without waiting, so the reload and state change below run first.
            if (SelectedOffice.MainOfficeImagePath.IsNullOrEmpty())
            {
                ShowOfficeBackground = false;
                OfficeBackgroundImagePath = string.Empty;
                int officeHeaderImageWidth = GetHeaderOfficeImageWidth?.Invoke() ?? 0;
                // Captured so the callback always refers to the office that started the request,
                // not to whatever is selected when it completes.
                var office = SelectedOffice;

                ExecuteInCatchBlockWithErrorHandling(async () =>
                {
                    var responseData = await officesService.GetOfficeImage(office.Response.SiteCtlNum, office.Response.Images.Banner, officeHeaderImageWidth, CachedFileRequestMode.CachedIfNotModified);

                    if (responseData.Value != null)
                    {
                        // Stored on the office view model, so selecting the same office again
                        // takes the else branch and shows the image without a fetch.
                        office.MainOfficeImagePath = responseData.Value.FullPath;
                    }

                    // Only the office that is still selected gets its background shown.
                    if (SelectedOffice == null || !Equals(SelectedOffice.Response.SiteCtlNum, office.Response.SiteCtlNum))
                    {
                        // Example: office A is selected, then office B before A's image arrives.
                        // A's callback still stores its path on A, but stops here because the
                        // selected site number is now B's.
                        return;
                    }

                    if (responseData.Value != null)
                    {
                        OfficeBackgroundImagePath = responseData.Value.FullPath;
                    }

                    // Shown even when the response had no value; in that case the path stays
                    // empty.
                    ShowOfficeBackground = true;
                });
            }
            else
            {
                OfficeBackgroundImagePath = SelectedOffice.MainOfficeImagePath;
                ShowOfficeBackground = true;
            }

            ReloadBottomListResults();
            _searchTableViewModel.DeselectAll();
            ShowFocusedOffers();
            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.OfficeMarkerCheck);
        }

        /// <summary>
        /// The background fields are cleared even when nothing is selected; the rest runs only when
        /// an office was selected.
        /// </summary>
        public void DeselectOffice()
        {
            ShowOfficeBackground = false;
            OfficeBackgroundImagePath = string.Empty;
            if (SelectedOffice == null)
            {
                return;
            }
            _searchTableViewModel.DeselectAll();
            SelectedOffice = null;
            ShowAllOffers();
            ReloadBottomListResults();
        }

        /// <summary>
        /// Re-reads the refine feature flag at tap time, then opens the refine screen with the
        /// current filter parameters. The bottom view is hidden while a returned result is applied
        /// and shown again if needed whether or not anything changed.
        /// </summary>
        private async Task DoRefine()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                RefineEnabled = await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.JobSearchRefine);
                 
                if (!RefineEnabled || _listResponses == null)
                {
                    return;
                }
                // Set before navigating so the OnActivated that follows the return does not
                // refresh on its own.
                _isBackFromNavigationTask = true;
                FilterJobsParameters refineParameters = await ShowViewModelWithResult<FilterJobsViewModel, FilterJobsParameters>(FilterJobsParameters.SearchFilterJobsRequestCode, _searchResponseFilter.GetFilterParameters());

                if (refineParameters != null)
                {
                    _searchTableViewModel.HideBottomView();
                    await HandleRefine(refineParameters);
                }

                _searchTableViewModel.ShowBottomViewIfNeeded();
            });
        }

        /// <summary>
        /// Applies refine-screen output. A mode or radius change clears the selection, stores the
        /// parameters and triggers a mode refetch or a radius reload with a zoom reset, then
        /// requests centering. Any other change, such as a new sort order, only stores the
        /// parameters. In both cases the sort text and list are refreshed.
        /// </summary>
        private async Task HandleRefine(FilterJobsParameters refineParameters)
        {
            // Adjusts the parameters before they are compared, so a mode switch with Relevance
            // sorting is seen as a Distance sort.
            PreventSearchingByRelevanceOnSearchModeChange(refineParameters);
            var changes = _searchResponseFilter.CheckFilteringParameters(refineParameters);

            // Nothing changed, so the current list and selection are kept as they are.
            if (!changes.AnyChanges)
            {
                return;
            }

            if (changes.IsSearchModeChanged || changes.IsRadiusChanged)
            {
                // A new mode or radius can remove the selected cluster or office from the results,
                // so the selection is cleared first.
                RemoveSelection();
                _searchResponseFilter.UpdateFilteringParameters(refineParameters);

                if (changes.IsSearchModeChanged)
                {
                    await ChangeListingsSearchMode(refineParameters.SearchMode);
                }

                if (changes.IsRadiusChanged)
                {
                    await ReloadBottomListResults();
                    SettingsService.ResetLastZoomLevels();
                    UpdateSearchRadiusTitle();
                }

                SendMessageAboutFetchingResult(true);
            }
            else
            {
                _searchResponseFilter.UpdateFilteringParameters(refineParameters);
            }

            // The reload re-sorts with the stored parameters and rebuilds the list; the sort text
            // is set beforehand from the new sorting type.
            UpdateCurrentRefineModeText(refineParameters.SortingType);
            await ReloadBottomListResults();
        }

        /// <summary>
        /// Mutates the given parameters in place. Example: mode stored as Jobs, refine returns
        /// Offices with Relevance, so the sort becomes Distance. UpdateOffices would otherwise
        /// replace Relevance anyway.
        /// </summary>
        private void PreventSearchingByRelevanceOnSearchModeChange(FilterJobsParameters refineParameters)
        {
            if (refineParameters.SearchMode != _searchSettingsService.GetSearchMode() &&
              refineParameters.SortingType == RefineMessage.SortingBy.Relevance)
            {
                refineParameters.SortingType = RefineMessage.SortingBy.Distance;
            }
        }

        /// <summary>
        /// The setter clears the selection and stores the mode in search settings. Writing
        /// ISettingsService too keeps OnActivated's comparison equal, then the handler refetches
        /// for the new mode.
        /// </summary>
        private async Task ChangeListingsSearchMode(SearchMode searchMode)
        {
            SearchMode = searchMode;
            SettingsService.SearchMode = SearchMode;
            await _searchHandler.Fetch(null, false, true);
        }

        /// <summary>
        /// Listeners receive this view model and whether the map should center on the results.
        /// </summary>
        private void SendMessageAboutFetchingResult(bool shouldCenter)
        {
            MessengerService.Publish(new JobFetchResultMessage(this, shouldCenter));
        }

        /// <summary>
        /// Uses an empty text when the list is empty or the type has no case here.
        /// SearchHandler_OnSearchStarted passes Unspecified to clear it. Example: Title in office
        /// mode gives the "ResultsSortedByOfficeName" translation.
        /// </summary>
        private void UpdateCurrentRefineModeText(RefineMessage.SortingBy sortingType)
        {
            if (!ListResponses.Any())
            {
                CurrentRefineModeText = string.Empty;
                return;
            }
            switch (sortingType)
            {
                case RefineMessage.SortingBy.Distance:
                    CurrentRefineModeText = GetTranslation("ResultsSortedByDistance");
                    break;
                case RefineMessage.SortingBy.Relevance:
                    CurrentRefineModeText = GetTranslation("ResultsSortedByRelevance");
                    break;
                case RefineMessage.SortingBy.Title:
                    CurrentRefineModeText = SearchMode == SearchMode.Jobs
                                                                ? GetTranslation("ResultsSortedByTitle")
                                                                : GetTranslation("ResultsSortedByOfficeName");
                    break;
                default:
                    CurrentRefineModeText = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// With location granted, centers on the search result if its coordinates are in range,
        /// else on the device location. Without permission, it uses the search settings'
        /// coordinates when no position is set yet. Otherwise it re-raises the current position so
        /// the view recenters on it.
        /// </summary>
        private async Task DoCenterMap()
        {
            if (await _locationService.IsGrantedAsync())
            {
                ICoordinates resultCoordinates = _searchHandler.Result?.Coordinates;

                if (resultCoordinates != null && CoordinatesHelper.CoordinatesWithinMaxAndMinRange(resultCoordinates))
                {
                    CurrentMapPosition = resultCoordinates;
                }
                else
                {
                    // use current location
                    var currentLocation = await _locationService.GetCurrentLocationAsync();

                    if (currentLocation != null)
                    {
                        CurrentMapPosition = currentLocation.ToCoordinates();
                    }
                }
            }
            else if (CurrentMapPosition == null)
            {
                CurrentMapPosition = _searchSettingsService.GetCoordinates();
            }
            else
            {
                RaisePropertyChanged(() => CurrentMapPosition);
            }
        }

        /// <summary>
        /// Returns null without asking the service when the location marker is hidden.
        /// </summary>
        public async Task<Location> GetCurrentUserLocation()
        {
            return ShowCurrentLocationMarker ? await _locationService.GetCurrentLocationAsync() : null;
        }

        private async Task ReloadBottomListResults()
        {
            await UpdateBottomListResults(true);
        }

        /// <summary>
        /// A false flag marks a cached fallback after a failed search. The lists are still rebuilt,
        /// but the empty-result dialog and the sweepstake start are skipped. It returns early while
        /// the handler has no result.
        /// </summary>
        private async Task UpdateBottomListResults(bool succeed)
        {
            ShowCurrentLocationMarker = await _locationService.IsEnabledAsync();

            if (_searchHandler.Result == null)
            {
                return;
            }

            if (SearchMode == SearchMode.Jobs)
            {
                await UpdateJobs(succeed);
            }
            else
            {
                await UpdateOffices(succeed);
            }

            if (succeed)
            {
                await StartSweepstakeService();
            }
        }

        private async Task StartSweepstakeService()
        {
            await _sweepstakeService.Start();
        }

        /// <summary>
        /// Filters the job result by radius and wraps each job with its distance from the search
        /// point. The selection callback and the table's current selection state are carried over,
        /// then the jobs are sorted by the stored sorting type. The list then shows the selected
        /// cluster's jobs or everything.
        /// </summary>
        private async Task UpdateJobs(bool succeed)
        {
            // Prepare and sort data
            AllResponses = new ObservableCollection<ISearchResponseViewModel>(
                _searchResponseSorter.Sort(_searchResponseFilter.GetFilteredJobsByRadius(_searchHandler.Result as JobsSearchResult)
                    .Select(job => new JobResponseViewModel(job, _searchHandler.GetDistanceFromSearch(job.Coordinates), SelectHandleAction, SearchResponseViewModelUsage.ForSearch, _searchTableViewModel.IsJobSelected(job))),
                    _searchSettingsService.GetSortingType()));

            // The cluster holds view models from an earlier build, so the list is rebuilt from the
            // new AllResponses by job id.
            if (SelectedJobCluster != null)
            {
               UpdateJobListOnSelection();
            }
            else
            {
                ListResponses = AllResponses ?? new ObservableCollection<ISearchResponseViewModel>();
            }

            // In case of no data, show alert
            if (!succeed)
            {
                FetchingSearchResults = false;
                return;
            }

            // The empty-result dialog appears only for a successful search with no jobs, only
            // while the screen is active, and only if the same dialog is not already up.
            if (!AllResponses.Any() && IsActivated)
            {
                FetchingSearchResults = false;
                if (!ProcessHUDService.IsDialogUp(_noItemsToDisplayDialogMessageId))
                {
                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                      .AddTitle(GetTranslation("NoJobsToDisplayDialogInfo"));
                    await ProcessHUDService.ShowDialogAsync(builder.Build(), _noItemsToDisplayDialogMessageId);
                }
            }
        }

        /// <summary>
        /// Example: a selected cluster with points for jobs 12 and 40 yields the fresh view models
        /// of jobs 12 and 40 from AllResponses, sorted by the stored sorting type. The casts hold
        /// only while the results are jobs.
        /// </summary>
        private void UpdateJobListOnSelection()
        {
            var currentClusterJobsIds = SelectedJobCluster.Points.Select(x => x.Response).Cast<JobResponseViewModel>().Select(j => j.Response.Id); 
            var filtered = AllResponses.Cast<JobResponseViewModel>().Where(j=> currentClusterJobsIds.Contains(j.Response.Id));
            var sorted = _searchResponseSorter.Sort(filtered, _searchSettingsService.GetSortingType());
            ListResponses = sorted != null ? new ObservableCollection<ISearchResponseViewModel>(sorted) : new ObservableCollection<ISearchResponseViewModel>();
        }

        /// <summary>
        /// Same pipeline as UpdateJobs for offices. The list shows only the selected office when
        /// one is selected, or all offices.
        /// </summary>
        private async Task UpdateOffices(bool succeed)
        {
            // Office results are not sorted by relevance here: a stored Relevance sort is replaced
            // by the default office sort and written back to settings.
            if (_searchSettingsService.GetSortingType() == RefineMessage.SortingBy.Relevance)
            {
                RefineMessage.SortingBy relevanceSortingType = _searchSettingsService.GetDefaultOfficeSortingType();
                _searchSettingsService.SetSortingType(relevanceSortingType);
            }

            List<OfficeResponseViewModel> filteredOffices = _searchResponseFilter.GetFilteredOfficesByRadius(_searchHandler.Result as OfficesSearchResult).Select(
              office => new OfficeResponseViewModel(office, _searchHandler.GetDistanceFromSearch(office.Coordinates), SelectHandleAction, SearchResponseViewModelUsage.ForSearch, _searchTableViewModel.IsOfficeSelected(office))).ToList();

            IEnumerable<OfficeResponseViewModel> sortedFilteredOffices = _searchResponseSorter.Sort(filteredOffices, _searchSettingsService.GetSortingType());

            if (SelectedOffice != null)
            {
                // Re-resolves the selected office by site number in the new list, so it points at
                // the current view model. When the office is no longer within the radius this
                // becomes null and the full list is shown.
                SelectedOffice = filteredOffices.FirstOrDefault(x => x.Response.SiteCtlNum == SelectedOffice.Response.SiteCtlNum);
            }

            AllResponses = new ObservableCollection<ISearchResponseViewModel>(sortedFilteredOffices);
            ListResponses = SelectedOffice == null ? (AllResponses ?? new ObservableCollection<ISearchResponseViewModel>()) :
             new ObservableCollection<ISearchResponseViewModel>() { SelectedOffice };

            // In case of no data, show alert
            if (!succeed)
            {
                FetchingSearchResults = false;
                return;
            }

            if (!AllResponses.Any() && IsActivated)
            {
                FetchingSearchResults = false;
                if (!ProcessHUDService.IsDialogUp(_noItemsToDisplayDialogMessageId))
                {
                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("NoOfficesToDisplayDialogInfo"));
                    await ProcessHUDService.ShowDialogAsync(builder.Build(), _noItemsToDisplayDialogMessageId);
                }
            }
        }

        /// <summary>
        /// Builds one map point per response at its coordinates; with no responses the previous
        /// Offices collection is left in place.
        /// </summary>
        private void OnUpdateOffices()
        {
            if (AllResponses == null || !AllResponses.Any())
            {
                return;
            }

            IEnumerable<ResponsePoint> offices = AllResponses.Select(x => new ResponsePoint(x.Coordinates, x));
            Offices = new ObservableCollection<ResponsePoint>(offices);
        }

        /// <summary>
        /// Restarts the map service's clustering before recomputing, unlike UpdateClustersCommand,
        /// which only recomputes.
        /// </summary>
        private void OnRestoreAndUpdateClusters(double mapAltitude)
        {
            RestartClusteringService();
            OnUpdateClusters(mapAltitude);
        }

        private void RestartClusteringService()
        {
            _mapService.RestartClusteringService();
        }

        /// <summary>
        /// Clusters are recomputed from every response for the given altitude; with no responses
        /// the existing clusters stay.
        /// </summary>
        private void OnUpdateClusters(double mapAltitude)
        {
            if (AllResponses == null || !AllResponses.Any())
            {
                return;
            }

            var clusters = _mapService.GetMarkerClusterer(AllResponses, mapAltitude);
            Clusters = new ObservableCollection<Cluster>(clusters);
        }

        #endregion

        #region Searching

        /// <summary>
        /// Both lists get the same new empty collection, and listeners are notified without
        /// centering.
        /// </summary>
        private void SearchHandler_OnDataCleared(object sender, EventArgs e)
        {
            UpdateSearchRadiusTitle();
            ListResponses = AllResponses = new ObservableCollection<ISearchResponseViewModel>(new List<JobResponseViewModel>());
            SendMessageAboutFetchingResult(false);
        }

        /// <summary>
        /// The sort text is cleared while a search runs; SearchHandler_OnSearchFinishedAsync sets
        /// it again.
        /// </summary>
        private void SearchHandler_OnSearchStarted(object sender, EventArgs e)
        {
            FetchingSearchResults = true;
            UpdateCurrentRefineModeText(RefineMessage.SortingBy.Unspecified);
        }

        /// <summary>
        /// Shows the keywords and location the handler is using. The map centers on the new
        /// coordinates only when nothing is selected and they fall within the valid coordinate
        /// range.
        /// </summary>
        private void SearchHandler_OnSearchUpdated(object sender, SearchUpdateEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            PlainTextKeywords = e.Keywords;
            LocationName = e.Location;
            if (ShouldCenterResults() && e.Coordinates != null && CoordinatesHelper.CoordinatesWithinMaxAndMinRange(e.Coordinates))
            {
                CurrentMapPosition = e.Coordinates;
            }
        }

        private void SearchHandler_OnSearchCanceled(object sender, EventArgs e)
        {
            FetchingSearchResults = false;
        }

        /// <summary>
        /// On a live success, or a cached response with data, it shows the no-connectivity dialog
        /// if a cached fallback was caused by lost connectivity. It then updates location and
        /// coordinates, rebuilds the list and centers when nothing is selected. Otherwise it
        /// empties AllResponses, reports a Dummy response with an error dialog and writes a banner
        /// message into LocationName. Both paths refresh the sort text, stop the fetching state and
        /// notify contextual help.
        /// </summary>
        private async void SearchHandler_OnSearchFinishedAsync(object sender, SearchFinishedEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            if ((e.Succeed || e.ResponseType == ResponseType.Cached) && _searchHandler.Result.HasResponse)
            {
                if (!e.Succeed && e.Error.IsNoConnectivity())
                {
                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                      .AddError(e.Error).AddTitle(GetTranslation("NoInternetCheckConnectivity"));
                    await ProcessHUDService.ShowDialogAsync(builder.Build(), _noInternetConnectivityDialogMessageId);
                }

                LocationName = _searchHandler.Result.Address;
                // The table gets the coordinates the search was made around.
                _searchTableViewModel.CurrentSearchCoordinates = _searchHandler.Result.Coordinates;
                // e.Succeed is false for a cached fallback, which keeps the empty-result dialog
                // and sweepstake start from running.
                await UpdateBottomListResults(e.Succeed);

                if (ShouldCenterResults())
                {
                    SendMessageAboutFetchingResult(true);
                }
            }
            else
            {
                AllResponses = new ObservableCollection<ISearchResponseViewModel>();

                if (e.ResponseType == ResponseType.Dummy)
                {
                    SearchInstabugErrorData instabugErrorData = InstabugErrorHelper.CreateSearchInstabugErrorData(GetScreenName(), e.Error, SearchMode.ToString());
                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                        .AddError(e.Error).AddInstabugErrorData(instabugErrorData);
                    await ProcessHUDService.ShowDialogAsync(builder.Build());
                }
                // Inform the Job Search View that there are no items to display, with a message depending on the response type
                LocationName = e.ResponseType == ResponseType.Dummy ? "*** " + GetTranslation("NoDataMessage") + " ***" : "***" + GetTranslation("NoServerConnection") + " ***";
            }

            // The sort text comes from the stored filter parameters and is empty when the list is
            // empty.
            UpdateCurrentRefineModeText(_searchResponseFilter.GetFilterParameters().SortingType);
            FetchingSearchResults = false;
            _firstJobSearchFinished = true;
            await UpdateContextualStateDelayed();
        }

        /// <summary>
        /// Results are centered only while no cluster and no office is selected, so an automatic
        /// recenter does not pull the map away from a chosen item.
        /// </summary>
        private bool ShouldCenterResults()
        {
            if (SelectedJobCluster != null || SelectedOffice != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only the first call starts a search: it records the permission and, if no search is
        /// running, loads cached results. Later calls only set the flag again.
        /// </summary>
        public async Task OnLocationPermissionSet()
        {

            var wasPermissionSet = _locationPermissionSet;
            _locationPermissionSet = true;
            if (!FetchingSearchResults && !wasPermissionSet)
            {
                await _searchHandler.Fetch(cached: true);
            }
        }
        #endregion

        #region Bindables

        public string KeywordsTextFieldPlaceholderText => GetTranslation("WhatJobAreYouLookingFor");
        public string RefineText => GetTranslation("Refine");
        public string NoDataTitle => SearchMode == SearchMode.Jobs ? GetTranslation("ZeroJobsFound") : GetTranslation("ZeroOfficesFound");
        public string NoDataMessage => SearchMode == SearchMode.Jobs ? GetTranslation("FindingJobPostingsForYou") : GetTranslation("FindingOfficesForYou");
        public string SortTypeTitleText => SearchMode == SearchMode.Jobs ? GetTranslation("ZeroJobsFound") : GetTranslation("ZeroOfficesFound");

        public string SearchModeLabel => GetTranslation("SearchMode");
        /// <summary>
        /// Each run of whitespace in the translation becomes a line break, so a two-word label is
        /// shown on two lines.
        /// </summary>
        public string JobListingsLabel => System.Text.RegularExpressions.Regex.Replace(GetTranslation("JobListings"), @"\s+", Environment.NewLine);
        public string ExpressOfficesLabel => System.Text.RegularExpressions.Regex.Replace(GetTranslation("ExpressOffices"), @"\s+", Environment.NewLine);
        public string ExpressOfficesLocationsText => GetTranslation("ExpressOffices");

        public bool IsSearchModeToggleVisible
        {
            get => _isSearchModeToggleVisible;
            set => SetProperty(ref _isSearchModeToggleVisible, value);
        }

        public double DistanceInMeters => _searchHandler.DistanceInMeters;
        public float MinRadius => _searchSettingsService.GetMinRadius();
        public float MaxRadius => _searchSettingsService.GetMaxRadius();
        /// <summary>
        /// False when the search settings return no distance.
        /// </summary>
        public bool IsInMilesMode => (_searchSettingsService.GetDistance()?.Unit == MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles);
        public ISearchResult SearchResult => _searchHandler.Result;
        /// <summary>
        /// Reads the backing field; FetchingSearchResults and OnListResponsesChange raise its
        /// change.
        /// </summary>
        public bool HasResponsesToShow => _listResponses.Any();

        /// <summary>
        /// Besides its own change, raises HasResponsesToShow and RefineCommand so the empty state
        /// and the refine button follow the fetch.
        /// </summary>
        public bool FetchingSearchResults
        {
            get { return _fetchingSearchResults; }
            set
            {
                SetProperty(ref _fetchingSearchResults, value);
                RaisePropertyChanged(() => HasResponsesToShow);
                RaisePropertyChanged(() => RefineCommand);
            }
        }

        /// <summary>
        /// OnMapStateChange runs on every assignment, even when the value is unchanged, and updates
        /// titles, the radius button, the table's state and bottom actions.
        /// </summary>
        public MapState CurrentMapState
        {
            get => _currentMapState;
            set
            {
                SetProperty(ref _currentMapState, value);
                RaisePropertyChanged(() => CurrentRefineModeVisible);
                OnMapStateChange();
            }
        }

        public ObservableCollection<Cluster> Clusters
        {
            get => _clusters;
            set => SetProperty(ref _clusters, value);
        }

        public ObservableCollection<ResponsePoint> Offices
        {
            get => _offices;
            set => SetProperty(ref _offices, value);
        }

        /// <summary>
        /// Private set: only selection code changes it. The directions button is visible exactly
        /// while an office is selected; _searchTableViewModel must already be assigned.
        /// </summary>
        public OfficeResponseViewModel SelectedOffice
        {
            get => _selectedOffice;
            private set
            {
                SetProperty(ref _selectedOffice, value);
                _searchTableViewModel.BottomActionsViewModel.DirectionsButtonVisible = value != null;
                RaisePropertyChanged(() => IsOfficeSelected);
                RaisePropertyChanged(() => ShowSelectedOfficeCommand);
            }
        }

        /// <summary>
        /// Requires office mode as well as a selection, so the command stays disabled in job mode.
        /// </summary>
        public bool IsOfficeSelected => IsOnOfficeSearchMode && SelectedOffice != null;

        public Cluster SelectedJobCluster
        {
            get => _selectedJobCluster;
            set => SetProperty(ref _selectedJobCluster, value);
        }

        public string NumberOfResponsesTitle
        {
            get => _numberOfResponsesTitle;
            set => SetProperty(ref _numberOfResponsesTitle, value);
        }

        public string LocationName
        {
            get => _locationName;
            set => SetProperty(ref _locationName, value);
        }

        public string ResultsFoundTitle
        {
            get => _resultsFoundTitle;
            set => SetProperty(ref _resultsFoundTitle, value);
        }

        public string NumberOfSearchRadius
        {
            get => _numberOfSearchRadius;
            set => SetProperty(ref _numberOfSearchRadius, value);
        }

        public string SearchRadiusTitle
        {
            get => _searchRadiusTitle;
            set => SetProperty(ref _searchRadiusTitle, value);
        }

        public bool RadiusButtonEnabled
        {
            get => _radiusButtonEnabled;
            set => SetProperty(ref _radiusButtonEnabled, value);
        }

        /// <summary>
        /// Centering is offered only when the search result has coordinates.
        /// </summary>
        public bool CenterMapEnabled => _searchHandler?.Result?.Coordinates != null;

        public bool RefineEnabled
        {
            get => _refineEnabled;
            set
            {
                SetProperty(ref _refineEnabled, value);
                RaisePropertyChanged(() => RefineCommand);
            }
        }

        /// <summary>
        /// This class reads it but never assigns it; selections, result updates, SelectedOffice and
        /// bottom actions use it without null checks.
        /// </summary>
        public JobSearchTableViewModel JobSearchTableViewModel
        {
            get
            {
                return _searchTableViewModel;
            }
            set
            {
                SetProperty(ref _searchTableViewModel, value);

                // this needs to be before the part where initial data is taken from local cache
                _searchTableViewModel.JobSearchViewType = JobSearchViewType.Search;
            }
        }

        public ObservableCollection<ISearchResponseViewModel> AllResponses
        {
            get => _allResponses;
            set => SetProperty(ref _allResponses, value);
        }

        /// <summary>
        /// Every assignment copies the new items into the table and refreshes the titles, even when
        /// the same collection is assigned again.
        /// </summary>
        public ObservableCollection<ISearchResponseViewModel> ListResponses
        {
            get => _listResponses;
            set
            {
                SetProperty(ref _listResponses, value);
                OnListResponsesChange();
            }
        }

        public bool ShowSearchFields
        {
            get => _showSearchFields;
            set => SetProperty(ref _showSearchFields, value);
        }

        public string PlainTextKeywords
        {
            get => _plainTextKeywords;
            set
            {
                SetProperty(ref _plainTextKeywords, value);
                RaisePropertyChanged(() => KeywordsText);
            }
        }

        /// <summary>
        /// Falls back to the translated placeholder when there are no keywords; PlainTextKeywords
        /// raises a change for it.
        /// </summary>
        public string KeywordsText
        {
            get
            {
                if (!PlainTextKeywords.IsNullOrEmpty())
                {
                    return PlainTextKeywords;
                }

                return KeywordsTextFieldPlaceholderText;
            }
        }

        public string CurrentRefineModeText
        {
            get => _currentRefineModeText;
            set
            {
                SetProperty(ref _currentRefineModeText, value);
                RaisePropertyChanged(() => CurrentRefineModeVisible);
            }
        }

        /// <summary>
        /// The sort text shows only in the list view of all results, not in the focused or map
        /// states.
        /// </summary>
        public bool CurrentRefineModeVisible => !string.IsNullOrEmpty(CurrentRefineModeText) && CurrentMapState == MapState.ListAllSearchResults;

        /// <summary>
        /// Raises a change on every assignment, even for the same coordinates, so DoCenterMap and
        /// search updates can recenter the map on an unchanged position.
        /// </summary>
        public ICoordinates CurrentMapPosition
        {
            get => _currentMapPosition;
            set
            {
                _currentMapPosition = value;
                RaisePropertyChanged(() => CurrentMapPosition);
            }
        }

        /// <summary>
        /// The mode is stored in the search settings service, not in a field. The setter clears the
        /// selection while the old mode is still stored, saves the new mode, updates the indicator
        /// icon and raises the mode-dependent texts.
        /// </summary>
        public SearchMode SearchMode
        {
            get => _searchSettingsService.GetSearchMode();
            private set
            {
                RemoveSelection();
                _searchSettingsService.SetSearchMode(value);
                OnSearchModeChange();

                RaisePropertyChanged(() => SearchMode);
                RaisePropertyChanged(() => NoDataTitle);
                RaisePropertyChanged(() => NoDataMessage);

                RaisePropertyChanged(() => IsOnOfficeSearchMode);
            }
        }

        public string SearchModeIndicatorImageName
        {
            get => _searchModeIndicatorImageName;
            set => SetProperty(ref _searchModeIndicatorImageName, value);
        }

        public bool IsOnOfficeSearchMode => SearchMode == SearchMode.Offices;

        public bool ShowCurrentLocationMarker
        {
            get => _showCurrentLocationMarker;
            set => SetProperty(ref _showCurrentLocationMarker, value);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Keeps the state-dependent parts in step. Focused states turn the titles into a related
        /// count and a return label and enable the radius button. The state is copied to the table,
        /// help is notified after a delay, and map states drop any table selection and the bottom
        /// bar.
        /// </summary>
        private void OnMapStateChange()
        {
            UpdateSearchRadiusTitle();
            UpdateAvailableResultsTitle();
            RadiusButtonEnabled = (CurrentMapState == MapState.MapFocusedSearchResults || CurrentMapState == MapState.ListFocusedSearchResults);
            _searchTableViewModel.CurrentMapState = _currentMapState;
            UpdateContextualStateDelayed();
            if (CurrentMapState == MapState.MapAllSearchResults || CurrentMapState == MapState.MapFocusedSearchResults)
            {
                DeselectItemsAndHideBottomActionsTab();
            }
        }

        /// <summary>
        /// Clears the table's responses and adds each list item in order; when the table or its
        /// collection is null only the titles and HasResponsesToShow are updated.
        /// </summary>
        private void OnListResponsesChange()
        {
            UpdateAvailableResultsTitle();
            UpdateSearchRadiusTitle();
            RaisePropertyChanged(() => HasResponsesToShow);

            JobSearchTableViewModel?.Responses?.Clear();
            foreach (var response in _listResponses)
            {
                JobSearchTableViewModel?.Responses?.Add(response);
            }
        }

        private void OnSearchModeChange()
        {
            SearchModeIndicatorImageName = SearchMode == SearchMode.Jobs ? AssetName.SearchModeJobsIcon : AssetName.SearchModeOfficesIcon;
        }

        /// <summary>
        /// Example: seven listed jobs in MapAllSearchResults give "7" and the upper-cased
        /// "JobsFound" translation. In either focused state the count becomes "←" and the title the
        /// upper-cased "Return" translation.
        /// </summary>
        private void UpdateAvailableResultsTitle()
        {
            bool isInFocusedState = CurrentMapState == MapState.MapFocusedSearchResults || CurrentMapState == MapState.ListFocusedSearchResults;
            NumberOfResponsesTitle = !isInFocusedState ? string.Format("{0}", ListResponses.Count) : "←";
            ResultsFoundTitle = (!isInFocusedState ? (SearchMode == SearchMode.Jobs ? GetTranslation("JobsFound") : GetTranslation("OfficesFound")) : GetTranslation("Return")).ToUpper();
        }

        /// <summary>
        /// In focused states it shows how many related items are listed; jobs pick the singular
        /// label for a count of 1. Otherwise it shows the filter radius rounded up with the short
        /// unit, so 12.3 in miles mode becomes "13" and the short miles label.
        /// </summary>
        private void UpdateSearchRadiusTitle()
        {
            string distanceUnit = _searchSettingsService.GetCurrentDistanceUnit() == MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
              ? GetTranslation("DistanceUnitMilesShort")
                                                                          : GetTranslation("DistanceUnitKilometersShort");

            bool isInFocusedState = CurrentMapState == MapState.MapFocusedSearchResults || CurrentMapState == MapState.ListFocusedSearchResults;
            if (isInFocusedState)
            {
                NumberOfSearchRadius = string.Format("{0}", ListResponses.Count());

                SearchRadiusTitle = SearchMode == SearchMode.Jobs
                    ? (ListResponses.Count() == 1 ? GetTranslation("RelatedJob") : GetTranslation("RelatedJobs")).ToUpper()
                    : GetTranslation("RelatedOffice").ToUpper();
            }
            else
            {
                NumberOfSearchRadius = string.Format("{0} {1}", Math.Ceiling(_searchSettingsService.GetFilterRadius()), distanceUnit);
                SearchRadiusTitle = GetTranslation("SearchRadius").ToUpper();
            }
        }

        /// <summary>
        /// Invoked on activation and after UpdateContextualStateDelayed, so the contextual help
        /// service can re-read the positions below.
        /// </summary>
        public StateChangedHandler ContextualHelpStateChanged { get; set; }

        public Func<ContextualHelpElementData> ClusterPositionProvider { get; set; }

        /// <summary>
        /// Returns null when the responses hold no job view model or the mode is not Jobs. When
        /// AllResponses is null the first test is false, so only the mode decides.
        /// </summary>
        public ContextualHelpElementData GetJobClusterPosition()
        {
            if (AllResponses?.Any(v => v is JobResponseViewModel) == false || this.SearchMode != SearchMode.Jobs)
            {
                return null;
            }
            return GetContextualHelpElement(ClusterPositionProvider, GetTranslation("TapOnJobBubble"));
        }

        /// <summary>
        /// Returns null unless AllResponses holds at least one office view model and the mode is
        /// Offices; a null AllResponses also returns null.
        /// </summary>
        public ContextualHelpElementData GetOfficeClusterPosition()
        {
            if (AllResponses?.Any(v => v is OfficeResponseViewModel) != true || SearchMode != SearchMode.Offices)
            {
                return null;
            }
            return GetContextualHelpElement(ClusterPositionProvider, GetTranslation("TopOnOffice"));
        }

        public Func<int, ContextualHelpElementData> CirclePositionProvider { get; set; }

        /// <summary>
        /// Only in the list view of all results; index 0 asks the view for the first row's circle.
        /// A null AllResponses does not block it.
        /// </summary>
        public ContextualHelpElementData GetCirclePosition()
        {
            if (_currentMapState != MapState.ListAllSearchResults || AllResponses?.Any() == false)
            {
                return null;
            }
            return GetContextualHelpElement(CirclePositionProvider, 0, GetTranslation("TapOnACircle"));
        }

        public Func<int, ContextualHelpElementData> RowPositionProvider { get; set; }

        /// <summary>
        /// Offered in either list state but not on the map states, pointing at the first row.
        /// </summary>
        public ContextualHelpElementData GetRowPosition()
        {
            if (this._currentMapState == MapState.MapAllSearchResults || _currentMapState == MapState.MapFocusedSearchResults || AllResponses?.Any() == false)
            {
                return null;
            }
            return GetContextualHelpElement(RowPositionProvider, 0, GetTranslation("TapOnACard"));
        }

        public Func<ContextualHelpElementData> KeywordsPositionProvider { get; set; }

        /// <summary>
        /// Offered only after the first search has finished.
        /// </summary>
        public ContextualHelpElementData GetKeywordsPosition()
        {
            if (!_firstJobSearchFinished)
            {
                return null;
            }
            return GetContextualHelpElement(KeywordsPositionProvider, GetTranslation("TapHereSearchCriteria"));
        }
        public Func<ContextualHelpElementData> ListingPositionProvider { get; set; }

        /// <summary>
        /// Offered only when AllResponses has at least one item.
        /// </summary>
        public ContextualHelpElementData GetListingPosition()
        {
            if (AllResponses?.Any() != true)
            {
                return null;
            }
            return GetContextualHelpElement(ListingPositionProvider, GetTranslation("SwipeUpToViewFullListing"));
        }
        #endregion

        #region ContextualHelp

        /// <summary>
        /// Waits one second, then notifies the contextual help listener.
        /// </summary>
        private async Task UpdateContextualStateDelayed()
        {
            await Task.Delay(1000);
            ContextualHelpStateChanged?.Invoke();
        }
        #endregion

        #region BottomActions

        /// <summary>
        /// Passed to every response view model as its selection callback. Selecting an item on a
        /// map state switches to the matching list state and shows the bottom view. Deselecting the
        /// last selected item hides it. Either way the bottom bar's action state is recomputed.
        /// </summary>
        private void SelectHandleAction(bool selected)
        {
            if (selected)
            {
                if (CurrentMapState == MapState.MapAllSearchResults)
                {
                    CurrentMapState = MapState.ListAllSearchResults;
                }
                else if (CurrentMapState == MapState.MapFocusedSearchResults)
                {
                    CurrentMapState = MapState.ListFocusedSearchResults;
                }

                _searchTableViewModel.ShowBottomViewIfNeeded();
            }
            else
            {
                IEnumerable<ISearchResponseViewModel> selectedResults = _searchTableViewModel.SelectedResults;
                // A null selection list leaves the bottom view as it is.
                if (selectedResults != null && !selectedResults.Any())
                {
                    _searchTableViewModel.HideBottomView();
                }
            }

            _searchTableViewModel.BottomActionsViewModel.ActionState = _searchTableViewModel.GetActionState();
        }

        /// <summary>
        /// Saves the selected jobs, reporting errors through a dialog, then deselects and tracks
        /// each selected item and hides the bottom bar. A success dialog with the count follows.
        /// Returns at once when no job is ready to save.
        /// </summary>
        private async Task SaveJobsAndHideBottomView()
        {
            List<int> jobIds = GetReadyToActionJobIds(_searchTableViewModel.SelectedResults, true);
            if (!jobIds.Any())
            {
                return;
            }

            bool success = await DataContext.JobsService.SaveTrackedJobsAsync(
                jobIds,
                async response => await OnFetchingJobsError(response));

            foreach (JobResponseViewModel response in _searchTableViewModel.SelectedResults)
            {
                response.Selected = false;
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SavedJob, response.Response.Id.ToString());
            }

            _searchTableViewModel.HideBottomView();
            if (success)
            {
                await OnFetchingJobsSuccess(jobIds.Count);
            }
        }

        /// <summary>
        /// Office counterpart of SaveJobsAndHideBottomView, with the same order of save, deselect,
        /// hide and success dialog.
        /// </summary>
        private async Task SaveOfficesAndHideBottomView()
        {
            List<int> officesIds = FilterSelectedOfficesId(_searchTableViewModel.SelectedResults, true);
            if (!officesIds.Any())
            {
                return;
            }

            bool success = await DataContext.OfficesService.SaveTrackedOfficesAsync(officesIds, async response => await OnFetchingJobsError(response));

            foreach (OfficeResponseViewModel response in _searchTableViewModel.SelectedResults)
            {
                response.Selected = false;
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.SavedOffice, response.Response.SiteCtlNum.ToString());
            }

            _searchTableViewModel.HideBottomView();
            if (success)
            {
                await OnFetchingOfficesSuccess(officesIds.Count);
            }
        }

        /// <summary>
        /// Picks the singular text for one item and the plural for any other count, and formats the
        /// count into it.
        /// </summary>
        private async Task OnFetchingOfficesSuccess(int itemCount)
        {
            string info = string.Format(itemCount == 1 ? GetTranslation("SavedOffice")
                                                         : GetTranslation("SavedOffices"), itemCount);

            await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(info));
        }
        private async Task OnFetchingJobsSuccess(int itemCount)
        {
            string info = string.Format(itemCount == 1 ? GetTranslation("SavedJob")
                                                         : GetTranslation("SavedJobs"), itemCount);

            await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(info));
        }

        /// <summary>
        /// Shows the service error with error-report data built for this screen.
        /// </summary>
        private async Task OnFetchingJobsError(Response response)
        {
            InstabugErrorData instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
            AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                .AddInstabugErrorData(instabugErrorData).AddError(response.Error);
            await ProcessHUDService.ShowDialogAsync(builder.Build());
        }

        private void DeselectItemsAndHideBottomActionsTab()
        {
            _searchTableViewModel.DeselectAll();
            _searchTableViewModel.HideBottomView();
        }

        /// <summary>
        /// Handles the bottom bar's actions by mode. Save and confirmed delete end with
        /// UpdateDataAndReloadView; share, apply and cancel clear the selection; directions need a
        /// selected office; SwipeDelete is ignored here. Any exception goes to the base handler,
        /// not to the messenger.
        /// </summary>
        private async Task BottomActionHandler(BottomActionsMessage message)
        {
            try
            {
                switch (message.Action)
                {
                    case BottomAction.Cancel:
                        DeselectItemsAndHideBottomActionsTab();
                        break;
                    case BottomAction.Save:
                        if (SearchMode == SearchMode.Jobs)
                        {
                            await SaveJobsAndHideBottomView();
                        }
                        else
                        {
                            await SaveOfficesAndHideBottomView();
                        }
                        await UpdateDataAndReloadView();
                        break;
                    case BottomAction.Delete:
                        // Delete asks for confirmation first. Confirming hides the dialog, removes
                        // the selected offices or jobs, clears the selection when the removal
                        // succeeds and reloads. Cancelling hides the dialog and clears the
                        // selection.
                        GetRemoveJobConfirmation(async (sender, args) => await ExecuteInCatchBlockWithErrorHandling(async () =>
                        {
                            ProcessHUDService.HideDialog(RemoveItemDialogId);
                            IEnumerable<ISearchResponseViewModel> selectedResults = _searchTableViewModel.SelectedResults;
                            Response response;
                            if (IsOnOfficeSearchMode)
                            {
                                response = await DataContext.OfficesService.RemoveTrackedOffices(FilterSelectedOfficesId(selectedResults, false));
                            }
                            else
                            {
                                response = await DataContext.JobsService.RemoveTrackedJobs(GetReadyToActionJobIds(selectedResults, false));
                            }
                            if (response.Succeed)
                            {
                                DeselectItemsAndHideBottomActionsTab();
                            }
                            await UpdateDataAndReloadView();
                        }), (sender, args) =>
                        {
                            ProcessHUDService.HideDialog(RemoveItemDialogId);
                            DeselectItemsAndHideBottomActionsTab();
                        }, SearchMode);
                        break;
                    case BottomAction.Share:
                        IEnumerable<ISearchResponseViewModel> selected = _searchTableViewModel.SelectedResults;

                        if (SearchMode == SearchMode.Jobs)
                        {
                            // OfType keeps only job view models, so any office item in the
                            // selection is dropped rather than failing a cast.
                            await ShareSelectedJobs(selected.OfType<JobResponseViewModel>().Select(o => o.Response));
                        }
                        else
                        {
                            await ShareSelectedOffices(selected.OfType<OfficeResponseViewModel>().Select(o => o.Response));
                        }
                        DeselectItemsAndHideBottomActionsTab();
                        break;
                    case BottomAction.Apply:
                        // The selection is copied to a list before the apply flow, since
                        // deselecting afterwards changes the table's selection.
                        await ApplyForSelectedResults(_searchTableViewModel.SelectedResults.ToList(), _searchTableViewModel.ShowDetails);
                        DeselectItemsAndHideBottomActionsTab();
                        break;
                    case BottomAction.Direction:
                        if (SelectedOffice != null)
                        {
                            DeselectItemsAndHideBottomActionsTab();
                            await ShowDirectionOnTheMap(SelectedOffice);
                        }
                        break;
                    case BottomAction.SwipeDelete:
                        break;
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Opens the device map with directions to the office's coordinates and full address; if
        /// the map cannot be opened, or there is no office response, an error dialog is shown.
        /// </summary>
        private async Task ShowDirectionOnTheMap(OfficeResponseViewModel selectedOffice)
        {
            var officeResponse = selectedOffice?.Response;
            if (officeResponse != null)
            {
                if (!_mapNavigationService.ShowDirectionsInMaps(officeResponse.Coordinates, officeResponse.GetFullAddress()))
                {
                    AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation(GetTranslation("CouldNotOpenTheMapWithTheGivenLocation")));
                    await ProcessHUDService.ShowDialogAsync(builder.Build());
                }
            }
            else
            {
                AsyncErrorDialogParametersBuilder builder = new AsyncErrorDialogParametersBuilder()
                    .AddTitle(GetTranslation(GetTranslation("CouldNotOpenTheMapWithTheGivenLocation")));
                await ProcessHUDService.ShowDialogAsync(builder.Build());
            }
        }

        private async Task ShareSelectedJobs(IEnumerable<IJobResponse> jobs)
        {
            await _shareService.ShareJobOfferWithJobResponse(jobs, DataContext);
        }

        private async Task ShareSelectedOffices(IEnumerable<IOffice> offices)
        {
            await _shareService.ShareOfficesAsync(offices);
        }

        /// <summary>
        /// Moves between map and list. Example: in MapFocusedSearchResults, true clears the
        /// selection (back to MapAllSearchResults) and unpins, while false shows the table as
        /// ListFocusedSearchResults. In ListAllSearchResults, true returns to the map. A false in
        /// MapAllSearchResults or a true in ListAllSearchResults' mirror leaves the state alone.
        /// </summary>
        private void ChangeListVisibility(bool visible)
        {
            switch (CurrentMapState)
            {
                case MapState.MapAllSearchResults:
                    if (visible)
                    {
                        CurrentMapState = MapState.ListAllSearchResults;
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.ShowTable));
                        _searchTableViewModel.ShowBottomViewIfNeeded();
                    }

                    break;
                case MapState.MapFocusedSearchResults:
                    if (visible)
                    {
                        // Clearing the selection runs ShowAllOffers, which moves this state to
                        // MapAllSearchResults, so no assignment is made here.
                        RemoveSelection();
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.DeselectPin));
                    }
                    else
                    {
                        CurrentMapState = MapState.ListFocusedSearchResults;
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.ShowTable));
                        _searchTableViewModel.ShowBottomViewIfNeeded();
                    }

                    break;
                case MapState.ListAllSearchResults:
                    if (visible)
                    {
                        CurrentMapState = MapState.MapAllSearchResults;
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.HideTable));
                        _searchTableViewModel.HideBottomView();
                    }

                    break;
                case MapState.ListFocusedSearchResults:
                    if (visible)
                    {
                        // The state is set to the list of all results before clearing the
                        // selection, so ShowAllOffers finds no focused state left to change.
                        CurrentMapState = MapState.ListAllSearchResults;
                        RemoveSelection();
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.DeselectPin));
                    }
                    else
                    {
                        CurrentMapState = MapState.MapFocusedSearchResults;
                        MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.HideTable));
                        _searchTableViewModel.HideBottomView();
                    }

                    break;
            }
        }


        /// <summary>
        /// Leaves the focused state but keeps the map or list side; any "All" state stays as it is.
        /// </summary>
        private void ShowAllOffers()
        {
            if (CurrentMapState == MapState.ListFocusedSearchResults)
            {
                CurrentMapState = MapState.ListAllSearchResults;
            }
            else if (CurrentMapState == MapState.MapFocusedSearchResults)
            {
                CurrentMapState = MapState.MapAllSearchResults;
            }
        }

        /// <summary>
        /// Enters the focused state on the same map or list side; an already focused state stays as
        /// it is.
        /// </summary>
        private void ShowFocusedOffers()
        {
            if (CurrentMapState == MapState.ListAllSearchResults)
            {
                CurrentMapState = MapState.ListFocusedSearchResults;
            }
            else if (CurrentMapState == MapState.MapAllSearchResults)
            {
                CurrentMapState = MapState.MapFocusedSearchResults;
            }
        }

        /// <summary>
        /// Keeps the all/focused part of the state and sets only the map or list side from the
        /// flag, then shows or hides the bottom view to match.
        /// </summary>
        public void ToggleCurrentState(bool listVisible)
        {
            if (CurrentMapState == MapState.ListAllSearchResults || CurrentMapState == MapState.MapAllSearchResults)
            {
                CurrentMapState = listVisible ? MapState.ListAllSearchResults : MapState.MapAllSearchResults;
            }
            else
            {
                CurrentMapState = listVisible ? MapState.ListFocusedSearchResults : MapState.MapFocusedSearchResults;
            }

            if (listVisible)
            {
                _searchTableViewModel.ShowBottomViewIfNeeded();
            }
            else
            {
                _searchTableViewModel.HideBottomView();
            }
        }

        /// <summary>
        /// Lets the view ask the table to show the bottom bar when its own rules call for it.
        /// </summary>
        public void ShowBottomViewIfNeeded()
        {
            _searchTableViewModel.ShowBottomViewIfNeeded();
        }
        #endregion
    }
}
