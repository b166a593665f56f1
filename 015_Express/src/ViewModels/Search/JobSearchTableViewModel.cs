/*
 * Backs a search results list that mixes job and office entries and handles selection, the bottom
 * action bar and opening detail pagers. Changes to the Responses collection update
 * HasResponsesToShow through a weak subscription, and each item's Selected flag feeds
 * SelectedResults, which GetActionState and ShowBottomViewIfNeeded read. A tap runs
 * ItemSelectedCommand and then DoSelect, which either opens details or, depending on
 * CurrentMapState, asks the listings screen to show the table. ShowDetails records ClickedIndex
 * and IsBackFromDetails, opens a job or office pager, then clears the selection. Requests to the
 * listings screen are sent as ListingsChangeMessage through MessengerService.
 */
using Express.Core.Services.Data;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.Models.Search;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.WeakSubscription;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Express.CustomAttributes;
using Express.ViewModels.Offices;
using Express.Configuration;

namespace Express.ViewModels.Search
{
    [ScreenName("Search results")]
    public class JobSearchTableViewModel : BaseViewModel
    {
        private readonly ILocationService _locationService;
        /// <summary>
        /// Backing list of results, replaced only through the Responses setter; ShowDetails reads
        /// this field directly when building pager parameters.
        /// </summary>
        private ObservableCollection<ISearchResponseViewModel> _responses;
        /// <summary>
        /// When set, enables pull to refresh and receives live refreshes from UpdateData.
        /// </summary>
        private BaseViewModel _parentViewModel;
        private bool _hasResponsesToShow;
        private bool _swipeToRemoveEnabled;
        private JobSearchViewType _jobSearchViewType;
        private MapState _currentMapState;
        private BottomActionsViewModel _bottomActionViewModel;
        /// <summary>
        /// Token for the current collection's change subscription; disposing it detaches the
        /// handler from the old collection.
        /// </summary>
        private MvxNotifyCollectionChangedEventSubscription _responsesSubscription;


        public JobSearchTableViewModel(IDataContext dataContext,
                                       ILogger logger,
                                       IAnalyticsService tracker,
                                       ILocationService locationService,
                                       ISettingsService settingsService,
                                       IParameterService parameterService,
                                       IProcessHUDService processHUDService,
                                       IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _locationService = locationService;
            _responses = new ObservableCollection<ISearchResponseViewModel>();
            ItemSelectedCommand = new MvxCommand<ISearchResponseViewModel>(async (response) => await DoSelect(response));
            // A weak subscription does not keep this view model alive. It is moved to any
            // collection assigned later.
            _responsesSubscription = Responses.WeakSubscribe(ResponsesCollectionChanged);
        }

        private void ResponsesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => UpdateHasResponsesToShow();
      
        /// <summary>
        /// A null Responses gives false, since null compared with true is not equal.
        /// </summary>
        private void UpdateHasResponsesToShow() => HasResponsesToShow = Responses?.Any() == true;

        public ObservableCollection<ISearchResponseViewModel> Responses
        {
            get => _responses;
            set
            {
                // Assigning a new collection moves the subscription, and the flag is
                // recomputed here directly.
                _responsesSubscription?.Dispose();
                SetProperty(ref _responses, value);
                _responsesSubscription = _responses?.WeakSubscribe(ResponsesCollectionChanged);
                // Swapping in a new collection raises no CollectionChanged, so without this call
                // the flag would keep the old collection's state.
                UpdateHasResponsesToShow();
            }
        }

        public BaseViewModel ParentViewModel
        {
            get => _parentViewModel;
            set
            {
                _parentViewModel = value;
                // PullToRefreshEnabled is derived from this property, so its change is raised by
                // hand; no notification is raised for ParentViewModel itself.
                RaisePropertyChanged(() => PullToRefreshEnabled);
            }
        }

        public bool HasResponsesToShow
        {
            get => _hasResponsesToShow;
            set => SetProperty(ref _hasResponsesToShow, value);
        }

        public bool SwipeToRemoveEnabled
        {
            get => _swipeToRemoveEnabled;
            set
            {
                _swipeToRemoveEnabled = value;
                RaisePropertyChanged(() => SwipeToRemoveEnabled);
            }
        }

        public bool PullToRefreshEnabled => ParentViewModel is not null;

        public JobSearchViewType JobSearchViewType
        {
            get => _jobSearchViewType;
            set
            {
                _jobSearchViewType = value;
                RaisePropertyChanged(() => JobSearchViewType);
            }
        }

        public MapState CurrentMapState
        {
            get => _currentMapState;
            set
            {
                _currentMapState = value;
                RaisePropertyChanged(() => CurrentMapState);
            }
        }

        public ICoordinates CurrentSearchCoordinates { get; set; } //Hack for JobDetailsPagerViewModel

        public override async Task UpdateData(bool live = false)
        {
            await base.UpdateData(live);
            // Only a live refresh is passed on to the parent, and only after this view model's own
            // base update has finished.
            if (ParentViewModel is not null && live)
                await ParentViewModel.UpdateData(live);
        }

        #region Selection

        /// <summary>
        /// Lazily evaluated, so every enumeration rereads the current Selected flags; null when
        /// Responses is null.
        /// </summary>
        public IEnumerable<ISearchResponseViewModel> SelectedResults => Responses?.Where(r => r.Selected);
        #endregion

        #region JobSelection
        /// <summary>
        /// Clears every item's flag, then asks the listings screen to hide the bottom bar.
        /// </summary>
        public void DeselectAll()
        {
            foreach (var item in Responses)
                item.Selected = false;
            HideBottomView();
        }

        public bool IsJobSelected(IJobResponse job)
        {
            // Matches by Id, so a different response object with the same Id still counts as
            // selected.
            return SelectedResults?.OfType<JobResponseViewModel>().Any(x => x.Response.Id == job.Id) == true;
        }

        public bool IsOfficeSelected(IOffice office)
        {
            return SelectedResults?.OfType<OfficeResponseViewModel>().Any(x => x.Response.SiteCtlNum == office.SiteCtlNum) == true;
        }

        public void ShowBottomViewIfNeeded()
        {
            if (SelectedResults?.Any() == true)
            {
                // ShowTable is published before ShowBottomView, so the table is requested first.
                MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.ShowTable));
                MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.ShowBottomView));
            }
        }

        public void HideBottomView()
        {
            MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.HideBottomView));
        }

        /// <summary>
        /// The larger selected group decides the state, and a tie goes to the office branch.
        /// Example: two jobs and one office selected takes the job branch and sets the count to 2;
        /// both Applied gives Applied, one Applied and one Saved gives Removing, anything else
        /// gives Saving. With nothing selected the office branch runs with a count of 0, and All on
        /// an empty list is true, so the result is Applied. BottomActionsViewModel must be set
        /// before calling, because the count is written to it.
        /// </summary>
        public ActionState GetActionState()
        {
            var jobsSelected = SelectedResults.OfType<JobResponseViewModel>().ToList();
            var officesSelected = SelectedResults.OfType<OfficeResponseViewModel>().ToList();

            if (jobsSelected.Count > officesSelected.Count)
            {
                BottomActionsViewModel.NumberOfSelectedItems = jobsSelected.Count;
                // Applied is tested before Removing because any all-Applied set also passes the
                // Removing test.
                if (jobsSelected.All(j => j.JobState.HasFlag(TrackedJobStatus.Applied)))
                {
                    return ActionState.Applied;
                }
                if (jobsSelected.All(j => j.JobState.HasFlag(TrackedJobStatus.Applied) || j.JobState.HasFlag(TrackedJobStatus.Saved)))
                {
                    return ActionState.Removing;
                }
            }
            else
            {
                BottomActionsViewModel.NumberOfSelectedItems = officesSelected.Count;
                if (officesSelected.All(j => j.OfficeStatus.HasFlag(TrackedOfficeStatus.Applied)))
                {
                    return ActionState.Applied;
                }
                if (officesSelected.All(j => j.OfficeStatus.HasFlag(TrackedOfficeStatus.Applied) || j.OfficeStatus.HasFlag(TrackedOfficeStatus.Saved)))
                {
                    return ActionState.Removing;
                }
            }
            return ActionState.Saving;
        }

        public BottomActionsViewModel BottomActionsViewModel
        {
            get => _bottomActionViewModel;
            set
            {
                _bottomActionViewModel = value;
                RaisePropertyChanged(() => BottomActionsViewModel);
            }
        }
        #endregion

        public ICommand ItemSelectedCommand { get; }

        private async Task DoSelect(ISearchResponseViewModel response)
        {
            // The bottom bar is hidden on every tap, before any branching.
            MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.HideBottomView));
            // When the list holds exactly one office, or in Track view, the tap opens details at
            // once regardless of map state.
            if (Responses?.OfType<OfficeResponseViewModel>().Count() == 1 || JobSearchViewType == JobSearchViewType.Track)
            {
                await ShowDetails(response);
                return;
            }
            switch (CurrentMapState)
            {
                // In the minimized states a tap only requests the table. Map states not listed
                // here do nothing beyond hiding the bottom bar.
                case MapState.Minimized:
                case MapState.OfficeMinimized:
                    MessengerService.Publish(new ListingsChangeMessage(this, ListingsChangeMessage.ListingsAction.ShowTable));
                    break;
                case MapState.Conroll:
                case MapState.OffictConroll:
                    await ShowDetails(response);
                    break;
            }
        }

        public bool IsBackFromDetails { get; set; }

        public int ClickedIndex { get; private set; }
        public async Task ShowDetails(ISearchResponseViewModel response)
        {
            switch (response)
            {
                case JobResponseViewModel jobResponse:
                    // A deferred query over _responses; it is enumerated only when the pager reads
                    // it.
                    var jobResponses = _responses.OfType<JobResponseViewModel>().Select(i => i.Response);
                    // Both stay null when the view type is not Apply and location is disabled, so
                    // the pager gets no coordinates or suffix.
                    ICoordinates coordinates = null;
                    string locationSuffix = null;
                    
                    if (JobSearchViewType == JobSearchViewType.Apply)
                    {
                        coordinates = CurrentSearchCoordinates;
                        locationSuffix = GetTranslation("FromSearch");
                    }
                    else if (await _locationService.IsEnabledAsync())
                    {
                        var myLocation = await _locationService.GetCurrentLocationAsync();
                        coordinates = myLocation?.ToCoordinates();
                        locationSuffix = GetTranslation("FromMyLocation");
                    }
                    
                    IsBackFromDetails = true;
                    // ClickedIndex is the position in the full mixed list, while CurrentIndex
                    // counts jobs only. Example: for [office, job A, job B], tapping job B gives
                    // ClickedIndex 2 and CurrentIndex 1.
                    ClickedIndex = Responses.IndexOf(response);
                    await ShowViewModelAsChildWithCustomParameters<JobDetailsPagerViewModel>(new JobDetailsPagerViewModel.JobDetailsPagerParameters
                    {
                        CurrentIndex = _responses.OfType<JobResponseViewModel>().ToList().IndexOf(jobResponse),
                        Jobs = jobResponses,
                        Coordinates = coordinates,
                        LocationTextSuffix = locationSuffix
                    });
                    break;
                case OfficeResponseViewModel officeResponse:
                    // Analytics are recorded only for Apply and Track views; other view types open
                    // the pager without tracking.
                    switch (JobSearchViewType)
                    {
                        case JobSearchViewType.Apply:
                            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.OfficeSelectedFromListings);
                            break;
                        case JobSearchViewType.Track:
                            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.OfficeSelectedFromWatchlist);
                            break;
                    }
                    IsBackFromDetails = true;
                    ClickedIndex = Responses.IndexOf(response);
                    // Deferred as well; it is enumerated here for CurrentIndex and again when the
                    // pager reads Offices.
                    var offices = _responses.OfType<OfficeResponseViewModel>();
                    await ShowViewModelAsChildWithCustomParameters<OfficeDetailsPagerViewModel>(new OfficeDetailsPagerViewModel.OfficeDetailsPagerParameters
                    {
                        CurrentIndex = offices.ToList().IndexOf(officeResponse),
                        Offices = offices
                    });
                    break;
            }
            // Runs after the navigation call returns, and also for response types neither case
            // matches, so the selection and bottom bar are always reset.
            DeselectAll();
        }

        public override void ClearViewModelData()
        {
            base.ClearViewModelData();
            // Clear raises CollectionChanged, which sets HasResponsesToShow to false through the
            // subscription; the explicit property notification then makes bindings re-read the
            // list.
            Responses?.Clear();
            RaisePropertyChanged(() => Responses);
        }
    }
}
