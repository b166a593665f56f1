/*
 * Drives the watchlist screen, which shows the user's saved or applied jobs or offices and lets
 * them sort, share, apply for and remove those entries. The four views are the cross product of
 * saved/applied and jobs/offices, and each has its own cached list in a dictionary. Changing the
 * current view clears that list and triggers a reload. A reload fetches the tracked items,
 * computes each item's distance from the device position, sorts the list and pushes it into the
 * shared search table. Actions from the bottom bar arrive as messenger messages and run against
 * the table's current selection, and every removal is followed by a fresh reload.
 */
using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.CustomExceptions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using static Express.Messages.RefineMessage;
using Express.Models;
using Express.Models.Extensions;
using Express.Models.Helpers;
using Express.Models.Shared;
using Express.MobileApi.Dto;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Services.ContextualHelp;
using Express.Services.ContextualHelp.Impl;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Services.Ux.ViewModelArgs;
using Express.ViewModels.Search;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Serilog;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using DistanceUnit = Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit;
using TrackedJobStatus = Express.MobileApi.Dto.Parameters.Shared.Enums.TrackedJobStatus;
using TrackedOfficeStatus = Express.MobileApi.Dto.Parameters.Shared.Enums.TrackedOfficeStatus;

namespace Express.ViewModels
{
    [ScreenName("Track Screen")]
    public class TrackViewModel : JobApplyViewModel, ITrackContextualViewModel, IContextualHelpViewModel, ITabBarButtonContextualHelp
    {
        /// <summary>
        /// Used both for the one-off enabled check that gates contextual help and for the position
        /// that each fetched item's distance is measured from.
        /// </summary>
        private readonly ILocationService _locationService;
        private readonly IShareService _shareService;
        private readonly IContextualHelpService _contextualHelpService;

        /// <summary>
        /// Holding this token keeps the bottom-bar subscription alive until DisableMessageTokens
        /// disposes it.
        /// </summary>
        private MvxSubscriptionToken _bottomViewActionToken;
        /// <summary>
        /// Cached on each UpdateData, and read by GetTrackItemDistancePosition to decide whether to
        /// show the location-disabled hint.
        /// </summary>
        private bool _isLocationEnabled;
        private string _currentRefineModeText;
        private bool _noDataVisible;
        /// <summary>
        /// One list per view state, created once in the constructor and only ever cleared and
        /// refilled in place, so the entry for every state always exists and indexing it never
        /// throws.
        /// </summary>
        private readonly Dictionary<WatchlistViewState, List<ISearchResponseViewModel>> _responsesDictionary;
        private JobSearchTableViewModel _searchTableViewModel;
        private WatchlistViewState _currentViewState;
        private readonly ISettingsService _settingService;
        /// <summary>
        /// Starts as Distance, and is changed only by the result of the filter screen.
        /// </summary>
        private SortingBy SortingType { get; set; } = SortingBy.Distance;

        /// <summary>
        /// Only wires dependencies and commands here; no data is loaded until the view is activated
        /// or the view state changes.
        /// </summary>
        public TrackViewModel(IDataContext dataContext,
                              IProfileFacade profileFacade,
                              IAuthenticationFacade authenticationFacade,
                              ILocationService locationService,
                              ILogger logger,
                              IAnalyticsService tracker,
                              ISettingsService settingsService,
                              IParameterService parameterService,
                              IProcessHUDService processHUDService,
                              IMvxNavigationService navigationService,
                              IShareService shareService,
                              IAccountService accountService,
                              IContactService contactService,
                              IContextualHelpService contextualHelpService) :
                              base(dataContext,
                                   profileFacade,
                                   authenticationFacade,
                                   logger,
                                   tracker,
                                   settingsService,
                                   parameterService,
                                   processHUDService,
                                   navigationService,
                                   contactService,
                                   accountService)
        {
            _contextualHelpService = contextualHelpService;
            _shareService = shareService;
            _settingService = settingsService;
            _locationService = locationService;
            _responsesDictionary = InstantiateResponsesDictionary();

            // The async body is wrapped in a plain MvxCommand, so DoApplied runs without the
            // command awaiting it.
            AppliedCommand = new MvxCommand(async () => await DoApplied());
            SavedCommand = new MvxCommand(DoSaved);
            FilterCommand = new MvxAsyncCommand(DoFilter);
        }

        private Dictionary<WatchlistViewState, List<ISearchResponseViewModel>> InstantiateResponsesDictionary()
        {
            return new Dictionary<WatchlistViewState, List<ISearchResponseViewModel>>
            {
                { WatchlistViewState.SavedJobs, new List<ISearchResponseViewModel>() },
                { WatchlistViewState.SavedOffices, new List<ISearchResponseViewModel>() },
                { WatchlistViewState.AppliedJobs, new List<ISearchResponseViewModel>() },
                { WatchlistViewState.AppliedOffices, new List<ISearchResponseViewModel>() }
            };
        }

        /// <summary>
        /// On every activation, syncs the view with the search mode that is stored in settings. If
        /// the mode differs, a state change and reload follow.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            UpdateCurrentViewStateFromMode(_settingService.SearchMode);
            ContextualHelpStateChanged?.Invoke();
        }

        /// <summary>
        /// Keeps the saved/applied half of the state and swaps only the jobs/offices half. For
        /// example, AppliedOffices with mode Jobs becomes AppliedJobs, and SavedJobs with mode
        /// Offices becomes SavedOffices.
        /// </summary>
        private void UpdateCurrentViewStateFromMode(SearchMode mode)
        {
            // Returns early when the mode already matches, so no state change or reload is
            // started.
            if (WatchlistMode == mode) return;

            if (mode == SearchMode.Jobs)
            {
                CurrentViewState = CurrentViewState == WatchlistViewState.SavedOffices
                                    ? WatchlistViewState.SavedJobs
                                    : WatchlistViewState.AppliedJobs;
            }
            else
            {
                CurrentViewState = CurrentViewState == WatchlistViewState.SavedJobs
                                    ? WatchlistViewState.SavedOffices
                                    : WatchlistViewState.AppliedOffices;
            }
        }

        /// <summary>
        /// Stops contextual help before the base deactivation runs, so no hint stays tied to this
        /// screen after it goes away.
        /// </summary>
        public override void OnDeactivated()
        {
            _contextualHelpService.Stop(this);
            base.OnDeactivated();
        }

        public string ViewTitle
        {
            get
            {
                if (WatchlistMode == SearchMode.Jobs) return GetTranslation("JobsWatchlist");
                if (WatchlistMode == SearchMode.Offices) return GetTranslation("OfficesWatchlist");
                return "--";
            }
        }

        public string SavedButtonTitle => GetTranslation("Saved");

        public string AppliedButtonTitle => GetTranslation("Applied");

        /// <summary>
        /// Picks the empty-state title from the exact view state; NoDataMessage below follows the
        /// same four cases.
        /// </summary>
        public string NoDataTitle
        {
            get
            {
                if (CurrentViewState == WatchlistViewState.SavedJobs) return GetTranslation("YouHaveNoSavedJobs");
                if (CurrentViewState == WatchlistViewState.AppliedJobs) return GetTranslation("YouHaveNotAppliedForAnyJobYet");
                if (CurrentViewState == WatchlistViewState.SavedOffices) return GetTranslation("YouHaveNoSavedOffices");
                if (CurrentViewState == WatchlistViewState.AppliedOffices) return GetTranslation("YouHaveNotAppliedForAnyOfficeYet");

                return "--";
            }
        }

        public string NoDataMessage
        {
            get
            {
                if (CurrentViewState == WatchlistViewState.SavedJobs) return GetTranslation("YouCanFindAndSaveJobsInSearchTab");
                if (CurrentViewState == WatchlistViewState.AppliedJobs) return GetTranslation("YouCanApplyForAJobFromJobsDetails");
                if (CurrentViewState == WatchlistViewState.SavedOffices) return GetTranslation("YouCanFindAndSaveOfficesInSearchTab");
                if (CurrentViewState == WatchlistViewState.AppliedOffices) return GetTranslation("YouCanApplyForAnOfficeFromOfficeDetails");

                return "--";
            }
        }

        /// <summary>
        /// The setter always raises a change for CurrentRefineModeVisible as well, because that
        /// property is derived from this text.
        /// </summary>
        public string CurrentRefineModeText
        {
            get => _currentRefineModeText;
            set
            {
                _currentRefineModeText = value;
                RaisePropertyChanged(() => CurrentRefineModeText);
                RaisePropertyChanged(() => CurrentRefineModeVisible);
            }
        }

        public bool NoDataVisible
        {
            get => _noDataVisible;
            set => SetProperty(ref _noDataVisible, value);
        }

        public bool CurrentRefineModeVisible => !string.IsNullOrEmpty(CurrentRefineModeText);

        public ICommand SavedCommand { get; }

        public ICommand AppliedCommand { get; }

        public ICommand FilterCommand { get; }

        /// <summary>
        /// Assigning the table links it back to this view model, marks it as the track variant and
        /// reapplies the swipe rule. The value is dereferenced at once, so it must not be null.
        /// </summary>
        public JobSearchTableViewModel SearchTableViewModel
        {
            get => _searchTableViewModel;
            set
            {
                _searchTableViewModel = value;
                _searchTableViewModel.ParentViewModel = this;
                _searchTableViewModel.JobSearchViewType = JobSearchViewType.Track;
                HandleSwipeToRemove();
                RaisePropertyChanged(() => SearchTableViewModel);
            }
        }

        #region Messages

        protected override void EnableMessageTokens()
        {
            // Each message is handled by BottomActionHandler; the handler is started from the
            // subscription delegate and is not awaited by the messenger.
            _bottomViewActionToken = MessengerService.Subscribe<BottomActionsMessage>(async msg => await BottomActionHandler(msg));
        }

        protected override void DisableMessageTokens()
        {
            _bottomViewActionToken?.Dispose();
        }

        #endregion

        #region BottomActions

        /// <summary>
        /// Dispatches one bottom-bar action against the table's selection. Whatever the outcome,
        /// including a caught exception, the bottom view is hidden afterwards.
        /// </summary>
        private async Task BottomActionHandler(BottomActionsMessage message)
        {
            if (SearchTableViewModel == null) return;

            try
            {
                switch (message.Action)
                {
                    // Cancel clears the selection and restores swipe-to-remove, which a selection
                    // had turned off.
                    case BottomAction.Cancel:
                        SearchTableViewModel.DeselectAll();
                        HandleSwipeToRemove();
                        break;
                    // Both a button delete and a swipe delete ask for confirmation first. The
                    // removal runs only in the YES callback, after the dialog has been hidden.
                    case BottomAction.Delete:
                    case BottomAction.SwipeDelete:
                        GetRemoveJobConfirmation(//YES
                                                 async (sender, e) => await ExecuteInCatchBlockWithErrorHandling(async () =>
                                                 {
                                                     ProcessHUDService.HideDialog(RemoveItemDialogId);
                                                     var selectedResults = SearchTableViewModel.SelectedResults;
                                                     var mode = WatchlistMode;
                                                     // For a button delete, the ids come from the
                                                     // selected rows, filtered by the jobs or offices
                                                     // helper according to the mode captured before the
                                                     // dialog.
                                                     var itemsSelectedForRemove = mode == SearchMode.Jobs
                                                                                 ? GetReadyToActionJobIds(selectedResults, saveAction: false) :
                                                                                   FilterSelectedOfficesId(selectedResults, saveAction: false);

                                                     // For a swipe delete, the message carries a single
                                                     // id. It is matched against the job ids and the
                                                     // office site numbers of all rows currently in the
                                                     // table.
                                                     var resultsSelectedForRemove =
                                                         SearchTableViewModel.Responses.OfType<JobResponseViewModel>().Select(x => x.Response.Id).Where(j => j == message.Id);
                                                     var officesSelectedForRemove =
                                                         SearchTableViewModel.Responses.OfType<OfficeResponseViewModel>().Select(x => x.Response.SiteCtlNum).Where(j => j == message.Id);
                                                     // The three id sources are joined into one list and
                                                     // removed in a single service call for the captured
                                                     // mode.
                                                     await RemoveItems(itemsSelectedForRemove.Concat(resultsSelectedForRemove).Concat(officesSelectedForRemove).ToList(), mode);
                                                     HandleSwipeToRemove();
                                                 }), //NO
                                                 (sender, e) =>
                                                 {
                                                     // Declining clears the selection and closes the
                                                     // bottom bar without calling any service.
                                                     ProcessHUDService.HideDialog(RemoveItemDialogId);
                                                     SearchTableViewModel.DeselectAll();
                                                     SearchTableViewModel.HideBottomView();
                                                 }
                                                , WatchlistMode);
                        break;
                    case BottomAction.Share:
                        // Share does nothing unless at least one row is selected. The response
                        // models are collected before the selection is cleared, so clearing it
                        // does not empty the list that is shared.
                        if (SearchTableViewModel.SelectedResults?.Any() == true)
                        {
                            switch (WatchlistMode)
                            {
                                case SearchMode.Jobs:
                                    var results = SearchTableViewModel.SelectedResults.OfType<JobResponseViewModel>()
                                                   .Select(o => o.Response)
                                                   .ToList();
                                    SearchTableViewModel.DeselectAll();
                                    await _shareService.ShareJobOfferWithJobResponse(results, DataContext);
                                    break;
                                case SearchMode.Offices:
                                    var offices = SearchTableViewModel.SelectedResults.OfType<OfficeResponseViewModel>()
                                                                      .Select(x => x.Response)
                                                                      .ToList();
                                    SearchTableViewModel.DeselectAll();
                                    await _shareService.ShareOfficesAsync(offices);
                                    break;
                            }
                        }
                        break;
                    case BottomAction.Apply:
                        // The selection is copied with ToList before DeselectAll runs, so the
                        // apply flow still gets the rows that were selected.
                        await ApplyForSelectedResults(SearchTableViewModel.SelectedResults.ToList(), SearchTableViewModel.ShowDetails);
                        SearchTableViewModel.DeselectAll();
                        break;
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }

            SearchTableViewModel.HideBottomView();
        }

        #endregion

        #region SortSearchResults

        /// <summary>
        /// Read from settings on each access, so a unit change takes effect on the next fetch
        /// without reloading this view model.
        /// </summary>
        private DistanceUnit _currentDistanceUnit => SettingsService.GetDistanceUnitForUser();

        #endregion

        #region Coordinates

        /// <summary>
        /// Returns null when location services are off or no position is available. Distance
        /// calculations then receive a null source.
        /// </summary>
        private async Task<ICoordinates> GetCurrentPosition()
        {
            ICoordinates location = null;
            var enabled = await _locationService.IsEnabledAsync();
            if (enabled)
            {
                var currentLocation = await _locationService.GetCurrentLocationAsync();
                location = currentLocation?.ToCoordinates();
            }
            return location;
        }

        /// <summary>
        /// Clears the selection and shows a spinner, then removes the ids on the server and logs
        /// one analytics event per id, whatever the result. After that it reloads on success or
        /// shows an error on failure. In both cases the sort-mode text is refreshed from the
        /// table's row count.
        /// </summary>
        private async Task RemoveItems(List<int> itemsSelectedForRemove, SearchMode mode)
        {
            SearchTableViewModel.DeselectAll();
            var loadingMessageId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            var response = mode == SearchMode.Jobs
                         ? await DataContext.JobsService.RemoveTrackedJobs(itemsSelectedForRemove)
                         : await DataContext.OfficesService.RemoveTrackedOffices(itemsSelectedForRemove);
            foreach (var id in itemsSelectedForRemove)
            {
                Tracker.TrackUserFlow(mode == SearchMode.Jobs
                                      ? AnalyticsConstants.UserFlowAction.RemovedJob
                                      : AnalyticsConstants.UserFlowAction.RemovedOffice,
                                      id.ToString());
            }

            // On success, the spinner is hidden before UpdateData, because UpdateData drives its
            // own pull-to-refresh flags.
            if (response.Succeed)
            {
                ProcessHUDService.HideDialog(loadingMessageId);
                await UpdateData();
                _searchTableViewModel.HideBottomView();
            }
            else
            {
                // On failure, the error dialog is awaited before the current view is refetched, so
                // the list reflects the server again even though the removal failed. The spinner
                // is hidden only after that.
                SearchTableViewModel.HideBottomView();
                var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                .AddError(response.Error)
                .AddInstabugErrorData(instabugErrorData);

                await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                await RefreshItemsOffers(CurrentViewState);
                ProcessHUDService.HideDialog(loadingMessageId);
            }
            UpdateCurrentRefineModeText(SortingType, SearchTableViewModel?.Responses?.Count ?? 0);
        }

        /// <summary>
        /// Builds a sorted copy of the current state's cached list and sends it to the table. The
        /// cached list itself keeps its fetch order.
        /// </summary>
        private void SortWatchlistResponses()
        {
            var currentResponses = _responsesDictionary[CurrentViewState];

            if (currentResponses == null)
            {
                InitializeEmptySearchResponses();
                return;
            }

            if (SortingType == SortingBy.Distance)
            {
                // Items without a distance have a null key and sort before all items that have
                // one. This happens, for example, when location is off.
                currentResponses = currentResponses.OrderBy(j => j.Distance?.Value).ToList();
            }
            else
            {
                // A title sort casts every item to the mode's concrete type. A mixed list throws
                // at the cast and is handled below.
                try
                {
                    switch (WatchlistMode)
                    {
                        case SearchMode.Jobs:
                            currentResponses = currentResponses.Cast<JobResponseViewModel>().OrderBy(j => j.Response.Title).ToList<ISearchResponseViewModel>();
                            break;
                        case SearchMode.Offices:
                            currentResponses = currentResponses.Cast<OfficeResponseViewModel>().OrderBy(j => j.Title).ToList<ISearchResponseViewModel>();
                            break;
                    }
                }
                catch (InvalidCastException ex)
                {
                    // After a failed cast, currentResponses still holds the unsorted list, and
                    // that list is shown.
                    Logger.Error(ex, "Casting for List<ISearchResponseViewModel> failed");
                }
            }

            UpdateCurrentRefineModeText(SortingType, currentResponses.Count);

            UpdateSearchResponses(currentResponses);
        }

        /// <summary>
        /// Sets the label that describes the active sort. An empty list clears the label, so
        /// CurrentRefineModeVisible becomes false.
        /// </summary>
        private void UpdateCurrentRefineModeText(SortingBy sortingType, int count)
        {
            if (count == 0)
            {
                CurrentRefineModeText = string.Empty;
                return;
            }

            switch (sortingType)
            {
                case SortingBy.Distance:
                    CurrentRefineModeText = GetTranslation("ResultsSortedByDistance");
                    break;
                case SortingBy.Title:
                    CurrentRefineModeText = WatchlistMode == SearchMode.Jobs
                        ? GetTranslation("ResultsSortedByTitle")
                        : GetTranslation("ResultsSortedByOfficeName");
                    break;
                // Unspecified and Relevance leave the previous label unchanged rather than
                // clearing it.
                case SortingBy.Unspecified:
                case SortingBy.Relevance:
                    break;
                default:
                    CurrentRefineModeText = string.Empty;
                    break;
            }
        }

        #endregion

        #region OnRefresh

        /// <summary>
        /// Runs the base refresh, records whether location is enabled and reloads the current view.
        /// Both this view model and the table are flagged as refreshing for the whole reload.
        /// Contextual help is processed last, so it sees the new rows and the new location state.
        /// </summary>
        public override async Task UpdateData(bool live = false)
        {
            PullToRefreshingFlag = true;
            await base.UpdateData(live);
            _isLocationEnabled = await _locationService.IsEnabledAsync();
            SearchTableViewModel.PullToRefreshingFlag = true;
            await RefreshItemsOffers(CurrentViewState, live);
            PullToRefreshingFlag = false;
            SearchTableViewModel.PullToRefreshingFlag = false;

            _contextualHelpService.Process(this);
        }

        #endregion

        #region fetch offers

        /// <summary>
        /// Fetches saved or applied jobs, live or from cache. Each job is wrapped with its distance
        /// and the table's current selection flag, so rows that were selected stay selected across
        /// a reload.
        /// </summary>
        private async Task<List<ISearchResponseViewModel>> FetchJobsOffers(TrackedJobStatus status, bool pullLiveData = false)
        {
            ICoordinates lastLocation = await GetCurrentPosition();
            var jobResponses = await DataContext.JobsService.GetTrackedJobs(status, pullLiveData ? CachedRequestMode.Live : CachedRequestMode.Cached);
            // A null Value yields an empty list and an error dialog, not an exception. For a
            // response with 3 jobs, the list is sized to 3.
            var jobs = new List<ISearchResponseViewModel>(jobResponses.Value?.Count ?? 0);
            if (jobResponses.Value != null)
            {
                foreach (var job in jobResponses.Value)
                {
                    var distance = CoordinatesExtension.GetDistanceWithSource(job.Coordinates, lastLocation, _currentDistanceUnit, DistanceSource.Location);
                    // Reads _searchTableViewModel directly, so a table must be assigned before any
                    // fetch runs.
                    jobs.Add(new JobResponseViewModel(job, distance, SelectHandleAction, SearchResponseViewModelUsage.ForTrackView, selected: _searchTableViewModel.IsJobSelected(job)));
                }

                return jobs;
            }

            await HandleFailedResponse(jobResponses);
            return jobs;
        }

        /// <summary>
        /// Mirrors FetchJobsOffers for offices, using the office selection check and the office
        /// service.
        /// </summary>
        private async Task<List<ISearchResponseViewModel>> FetchOfficesOffers(TrackedOfficeStatus status, bool pullLiveData = false)
        {
            var lastLocation = await GetCurrentPosition();
            var officesResponse = await DataContext.OfficesService.GetTrackedOffices(status, pullLiveData ? CachedRequestMode.Live : CachedRequestMode.Cached);
            var offices = new List<ISearchResponseViewModel>(officesResponse.Value?.Count ?? 0);
            if (officesResponse.Value != null)
            {
                foreach (var office in officesResponse.Value)
                {
                    var distance = CoordinatesExtension.GetDistanceWithSource(office.Coordinates, lastLocation, _currentDistanceUnit, DistanceSource.Location);
                    offices.Add(new OfficeResponseViewModel(office, distance, SelectHandleAction, SearchResponseViewModelUsage.ForTrackView, selected: _searchTableViewModel.IsOfficeSelected(office)));
                }

                return offices;
            }

            await HandleFailedResponse(officesResponse);
            return offices;
        }

        /// <summary>
        /// Shows an error dialog built from the response's error and the screen name. It returns
        /// after the dialog is awaited and does not throw.
        /// </summary>
        private async Task HandleFailedResponse(Response response)
        {
            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

            var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
            .AddError(response.Error)
            .AddInstabugErrorData(instabugErrorData);

            await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
        }

        /// <summary>
        /// Refetches the list for the given state, replaces that state's cached list in place, and
        /// then re-sorts. The sort reads the list of CurrentViewState, not the list of the passed
        /// state.
        /// </summary>
        public async Task RefreshItemsOffers(WatchlistViewState watchlistViewState, bool pullLiveData = false)
        {
            try
            {
                var currentList = _responsesDictionary[watchlistViewState];
                List<ISearchResponseViewModel> updatedItems = new List<ISearchResponseViewModel>();
                switch (watchlistViewState)
                {
                    case WatchlistViewState.SavedJobs:
                        updatedItems = await FetchJobsOffers(TrackedJobStatus.Saved, pullLiveData);
                        break;
                    case WatchlistViewState.AppliedJobs:
                        updatedItems = await FetchJobsOffers(TrackedJobStatus.Applied, pullLiveData);
                        break;
                    case WatchlistViewState.SavedOffices:
                        updatedItems = await FetchOfficesOffers(TrackedOfficeStatus.Saved, pullLiveData);
                        break;
                    case WatchlistViewState.AppliedOffices:
                        updatedItems = await FetchOfficesOffers(TrackedOfficeStatus.Applied, pullLiveData);
                        break;
                }
                // The list is cleared only after the fetch finishes, so a fetch that throws leaves
                // the old cached items in place until the catch block below empties them.
                currentList.Clear();
                currentList.AddRange(updatedItems);
                SortWatchlistResponses();
            }
            catch (Exception ex)
            {
                // On any exception, the current view's list and the table are emptied before the
                // error is handled, so no stale rows stay visible.
                InitializeEmptySearchResponses();
                await HandleUnhandledServiceException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Called by each row when its selection toggles, and keeps the bottom bar and swipe state
        /// consistent with the selection.
        /// </summary>
        private void SelectHandleAction(bool selected)
        {
            if (selected)
            {
                // Any selection shows the bottom bar and disables swipe-to-remove. When the
                // selection becomes empty (a null selection does not count), the bar hides and
                // swipe is re-evaluated for the current view.
                SearchTableViewModel.ShowBottomViewIfNeeded();
                SearchTableViewModel.SwipeToRemoveEnabled = false;
            }
            else if (SearchTableViewModel.SelectedResults?.Any() == false)
            {
                SearchTableViewModel.HideBottomView();
                HandleSwipeToRemove();
            }
            // The action state is recomputed on every toggle, in both directions.
            SearchTableViewModel.BottomActionsViewModel.ActionState = SearchTableViewModel.GetActionState();
        }

        #region WatchlistViewState

        /// <summary>
        /// Derived only from CurrentViewState. The two job states map to Jobs, and every other
        /// state maps to Offices.
        /// </summary>
        public SearchMode WatchlistMode
        {
            get
            {
                switch (CurrentViewState)
                {
                    case WatchlistViewState.SavedJobs:
                    case WatchlistViewState.AppliedJobs:
                        return SearchMode.Jobs;
                    default:
                        return SearchMode.Offices;
                }
            }
        }

        /// <summary>
        /// Assigning the same value is ignored. Any real change notifies the dependent titles and
        /// resets swipe. It empties the new view's list at once and then starts a reload without
        /// awaiting it, so the setter returns before the data arrives.
        /// </summary>
        public WatchlistViewState CurrentViewState
        {
            get => _currentViewState;
            set
            {
                if (_currentViewState == value) return;
                _currentViewState = value;
                RaisePropertyChanged(() => CurrentViewState);
                RaisePropertyChanged(() => WatchlistMode);
                RaisePropertyChanged(() => ViewTitle);
                RaisePropertyChanged(() => NoDataTitle);
                RaisePropertyChanged(() => NoDataMessage);
                HandleSwipeToRemove();
                InitializeEmptySearchResponses();
                UpdateData();
            }
        }

        #endregion

        public event EventHandler<EventArgs> RecyclerViewRefresh;

        /// <summary>
        /// Swipe-to-remove is allowed only in the two saved views; applied entries cannot be swiped
        /// away.
        /// </summary>
        private void HandleSwipeToRemove() => SearchTableViewModel.SwipeToRemoveEnabled = _currentViewState == WatchlistViewState.SavedJobs ||
                                                                              _currentViewState == WatchlistViewState.SavedOffices;
        /// <summary>
        /// Invoked on activation so that contextual help can re-evaluate its state.
        /// </summary>
        public StateChangedHandler ContextualHelpStateChanged { get; set; }

        #region ICommands

        public void ShowBottomViewIfNeeded()
        {
            _searchTableViewModel.ShowBottomViewIfNeeded();
        }

        /// <summary>
        /// Switches to the saved half while keeping the current jobs/offices mode. The state setter
        /// starts the reload.
        /// </summary>
        private void DoSaved()
        {
            SearchTableViewModel.DeselectAll();
            CurrentViewState = WatchlistMode == SearchMode.Jobs ? WatchlistViewState.SavedJobs : WatchlistViewState.SavedOffices;
        }

        /// <summary>
        /// Switches to the applied half. When a list view has subscribed to RecyclerViewRefresh, it
        /// reloads again, waits 50 ms and then raises the event.
        /// </summary>
        private async Task DoApplied()
        {
            SearchTableViewModel.DeselectAll();
            CurrentViewState = WatchlistMode == SearchMode.Jobs ? WatchlistViewState.AppliedJobs : WatchlistViewState.AppliedOffices;
            if (RecyclerViewRefresh != null)
            {
                await UpdateData();
                await Task.Delay(50);
                RecyclerViewRefresh?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Opens the filter screen with the current sort and mode. Only a non-null result is
        /// applied, so cancelling the filter leaves everything unchanged.
        /// </summary>
        private async Task DoFilter()
        {
            SearchTableViewModel.DeselectAll();
            try
            {
                var result = await this.ShowViewModelWithResult<FilterJobsViewModel, FilterJobsParameters>(FilterJobsParameters.TrackFilterJobsRequestCode,
                                                                     new FilterJobsParameters { RefineMode = RefineMode.Sort, SortingType = SortingType, ViewType = JobSearchViewType.Track, SearchMode = WatchlistMode });
                if (result != null)
                {
                    // The chosen mode is stored in settings before the state changes, so the next
                    // OnActivated sees the same mode and does not switch back.
                    _settingService.SearchMode = result.SearchMode;
                    UpdateCurrentViewStateFromMode(result.SearchMode);
                    SortingType = result.SortingType;
                    // Re-sorts the cached list of whatever view is now current with the new
                    // sorting type.
                    SortWatchlistResponses();
                }
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }

        #endregion

        /// <summary>
        /// Clears the table's data after this view model's own data.
        /// </summary>
        public override void ClearViewModelData()
        {
            base.ClearViewModelData();
            SearchTableViewModel.ClearViewModelData();
        }

        #region ContextualHelp

        public Func<ContextualHelpElementData> TabBarButtonPositionProvider { get; set; }

        public Func<int, ContextualHelpElementData> TrackItemDistancePositionProvider { get; set; }

        public ContextualHelpElementData GetTabBarButtonPosition()
        {
            return GetContextualHelpElement(TabBarButtonPositionProvider, GetTranslation("ManageListOfSavedJobs"));
        }

        /// <summary>
        /// Returns null when location is on or the table has no rows. Otherwise it points at the
        /// distance of the first row, with a hint that location is disabled.
        /// </summary>
        public ContextualHelpElementData GetTrackItemDistancePosition()
        {
            if (_isLocationEnabled || !ExistsSearchResponses()) return null;
            return GetContextualHelpElement(TrackItemDistancePositionProvider, 0, GetTranslation("LocationDisabledContextualHelp"));
        }

        /// <summary>
        /// Empties the current view's cached list and shows an empty table, which also makes the
        /// no-data view visible.
        /// </summary>
        private void InitializeEmptySearchResponses()
        {
            _responsesDictionary[CurrentViewState].Clear();
            UpdateSearchResponses(new System.Collections.Generic.List<ISearchResponseViewModel>());
        }

        /// <summary>
        /// Does nothing before a table is assigned. Each call replaces the collection with a new
        /// ObservableCollection rather than changing the old one in place.
        /// </summary>
        private void UpdateSearchResponses(IEnumerable<ISearchResponseViewModel> updatedCollection)
        {
            if (SearchTableViewModel == null) return;

            SearchTableViewModel.Responses = new System.Collections.ObjectModel.ObservableCollection<ISearchResponseViewModel>(updatedCollection);
            NoDataVisible = !ExistsSearchResponses();
        }

        /// <summary>
        /// Treats a missing table or a missing collection as having no rows.
        /// </summary>
        private bool ExistsSearchResponses()
        {
            if (SearchTableViewModel?.Responses == null) return false;
            return SearchTableViewModel.Responses.Count > 0;
        }

        #endregion ContextualHelp
    }
}
