/*
 * Builds a fixed set of contextual help screens, one for each view model interface, and routes
 * view models to them. Process picks the screen whose generic type argument the view model
 * implements and awaits it. Stop ends one screen or all of them, and ShouldDisableContextualHelp
 * reports when help should be switched off. Each screen holds SimpleContextualHelpElement
 * instances whose data providers read positions from that screen's ViewModel. Each element also
 * gets this service, so it can set DisableContextualHelp when its dialog reports failure.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Express.Interfaces;
using Serilog;
using System.Collections.Generic;
using Express.ViewModels;

namespace Express.Services.ContextualHelp.Impl
{
    public class ContextualHelpService : IContextualHelpService
    {
        private readonly ILogger _logger;
        private readonly IContextualHelpPresenter _presenter;
        private readonly IKeyValueStoreService _keyValueStoreService;
        private readonly IInstabugService _instabugService;
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// InitializeHelpScreens replaces this whole list. List order decides which screen Process
        /// picks when a view model implements more than one of the screens' interfaces.
        /// </summary>
        public IList<ContextualHelpScreen> ContextualHelpScreens { get; set; }

        public ContextualHelpService(ILogger logger, IContextualHelpPresenter presenter, IKeyValueStoreService keyValueStoreService, IInstabugService instabugService, ISettingsService settingsService)
        {
            _logger = logger;
            _keyValueStoreService = keyValueStoreService;
            _instabugService = instabugService;
            _presenter = presenter;
            _settingsService = settingsService;

            // Passing false keeps the completion values already in the key-value store, so
            // elements finished in an earlier run stay completed.
            InitializeHelpScreens(false);
        }

        public void SetDialogVisibility(bool show) {
            _presenter.SetDialogVisibility(show);
        }

        /// <summary>
        /// Clears DisableContextualHelp and swaps in new screen objects. With resetState true, each
        /// element's constructor overwrites its stored completion value. Screens in the old list
        /// are simply dropped, and nothing here stops them.
        /// </summary>
        public void InitializeHelpScreens(bool resetState)
        {
            DisableContextualHelp = false;

            ContextualHelpScreens = new List<ContextualHelpScreen>
            {
                CreateListings(resetState),
                CreateTrack(resetState),
                CreateMyJobs(resetState),
                CreateMyJobSchedule(resetState)
            };
        }

        private ContextualHelpScreen<IListingsContextualViewModel> CreateListings(bool resetState)
        {
            // The variable is declared before it is assigned because a lambda inside its own
            // initializer cannot read a local that is not yet assigned. The lambdas capture the
            // variable and read ViewModel only when an element asks for its data. Only the
            // keywords and listing elements pass requiresOrder as true; the rest take the default
            // false.
            ContextualHelpScreen<IListingsContextualViewModel> listingsContextualHelpScreen = null;
            listingsContextualHelpScreen = new ContextualHelpScreen<IListingsContextualViewModel>
            {
                ContextualHelpElements = new List<SimpleContextualHelpElementBase>
                {
                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetKeywordsPosition(),
                        resetState, nameof(ContextualHelpElementType.KeywordsContextualHelpElement), true),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetListingPosition(),
                        resetState, nameof(ContextualHelpElementType.ListingContextualHelpElement), true),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetJobClusterPosition(),
                        resetState, nameof(ContextualHelpElementType.JobClusterContextualHelpElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetOfficeClusterPosition(), resetState,
                        nameof(ContextualHelpElementType.OfficeClusterContextualHelpElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetRowPosition(), resetState,
                        nameof(ContextualHelpElementType.RowContextualHelpElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => listingsContextualHelpScreen.ViewModel.GetCirclePosition(), resetState,
                        nameof(ContextualHelpElementType.CircleContextualHelpElement))
                }
            };

            return listingsContextualHelpScreen;
        }

        private ContextualHelpScreen<ITrackContextualViewModel> CreateTrack(bool resetState)
        {
            // Uses the same deferred capture as CreateListings: both position lambdas read
            // trackContextualHelpScreen.ViewModel when they are called, not when the screen is
            // built.
            ContextualHelpScreen<ITrackContextualViewModel> trackContextualHelpScreen = null;
            trackContextualHelpScreen = new ContextualHelpScreen<ITrackContextualViewModel>
            {
                ContextualHelpElements = new List<SimpleContextualHelpElementBase>
                {
                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => trackContextualHelpScreen.ViewModel.GetTabBarButtonPosition(),
                        resetState, nameof(ContextualHelpElementType.TrackBarContextualHelpElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => trackContextualHelpScreen.ViewModel.GetTrackItemDistancePosition(), resetState,
                        nameof(ContextualHelpElementType.TrackItemDistanceContextualHelpElement))
                }
            };

            return trackContextualHelpScreen;
        }

        private ContextualHelpScreen<IMyJobsContextualViewModel> CreateMyJobs(bool resetState)
        {
            // The single tab bar element reads ViewModel through the captured variable once data
            // is requested.
            ContextualHelpScreen<IMyJobsContextualViewModel> myJobsContextualHelpScreen = null;
            myJobsContextualHelpScreen = new ContextualHelpScreen<IMyJobsContextualViewModel>
            {
                ContextualHelpElements = new List<SimpleContextualHelpElementBase>
                {
                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => myJobsContextualHelpScreen.ViewModel.GetTabBarButtonPosition(),
                        resetState, nameof(ContextualHelpElementType.MyJobsBarContextualHelpElement))
                }
            };

            return myJobsContextualHelpScreen;
        }

        private ContextualHelpScreen<IMyJobScheduleContextualViewModel> CreateMyJobSchedule(bool resetState)
        {
            // Four elements for the schedule screen, each reading a different position from the
            // screen's ViewModel when it is called.
            ContextualHelpScreen<IMyJobScheduleContextualViewModel> myJobScheduleContextualHelpScreen = null;
            myJobScheduleContextualHelpScreen = new ContextualHelpScreen<IMyJobScheduleContextualViewModel>
            {
                ContextualHelpElements = new List<SimpleContextualHelpElementBase>
                {
                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => myJobScheduleContextualHelpScreen.ViewModel.GetClockInToCurrentShiftPosition(),
                        resetState, nameof(ContextualHelpElementType.MyJobScheduleCurrentClockInElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => myJobScheduleContextualHelpScreen.ViewModel.GetCurrentTimePosition(),
                        resetState, nameof(ContextualHelpElementType.MyJobScheduleCurrentTimeElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => myJobScheduleContextualHelpScreen.ViewModel.GetFirstScheduledDayDotPosition(),
                        resetState, nameof(ContextualHelpElementType.MyJobScheduleFirstScheduledDayElement)),

                    new SimpleContextualHelpElement(_presenter, _keyValueStoreService, this, _logger,
                        () => myJobScheduleContextualHelpScreen.ViewModel.GetClockOutPosition(), resetState,
                        nameof(ContextualHelpElementType.MyJobScheduleClockOutElement)),

                }
            };
            return myJobScheduleContextualHelpScreen;
        }


        /// <summary>
        /// Returns true only after the chosen screen's Process has completed. It returns false for
        /// an empty list, a null view model, a matching screen that is already active, or no match.
        /// A screen matches when its generic type argument is assignable from the view model's
        /// runtime type. For example, a view model implementing IMyJobsContextualViewModel selects
        /// the ContextualHelpScreen&lt;IMyJobsContextualViewModel&gt; entry.
        /// </summary>
        public async Task<bool> Process(IContextualHelpViewModel viewModel)
        {
            // This check runs before the null test, so an empty list is logged as such even when
            // the view model is null.
            if (!ContextualHelpScreens.Any())
            {
                _logger.Error("Empty contextual help list");
                return false;
            }

            if (viewModel == null)
            {
                _logger.Error("Cannot process contextual help - null reference");
                return false;
            }

            // Any matching screen that is already running blocks a second start for that view
            // model type, even from a different view model instance.
            var activeScreen = ContextualHelpScreens.FirstOrDefault(v =>
                v.GetType().GenericTypeArguments.Any(g => g.IsAssignableFrom(viewModel.GetType())) && v.Active);

            if (activeScreen != null)
            {
                _logger.Information($"Contextual help {activeScreen.GetType().Name} is already active");
                return false;
            }

            // Since each interface is used by one screen, this finds the same screen the check
            // above found inactive. Exceptions from screenToShow.Process propagate to the caller.
            var screenToShow = ContextualHelpScreens.FirstOrDefault(v =>
                v.GetType().GenericTypeArguments.Any(g => g.IsAssignableFrom(viewModel.GetType())) && !v.Active);

            if (screenToShow == null)
            {
                _logger.Warning("No contextual help screen registered for given viewmodel.");
                return false;
            }

            await screenToShow.Process(viewModel);

            return true;
        }

        /// <summary>
        /// The settings check sits inside the per-screen lambda. With a non-empty list, the result
        /// is true when DisableContextualHelp is set, or when every element is Completed and
        /// ShowMyJobsPullToRefreshTip is false. An empty list makes All return true, so the method
        /// returns true.
        /// </summary>
        public bool ShouldDisableContextualHelp()
        {
            return DisableContextualHelp || ContextualHelpScreens.All(screen =>
                       screen.ContextualHelpElements.All(element => element.Completed) &&
                       _settingsService.ShowMyJobsPullToRefreshTip == false);
        }

        /// <summary>
        /// An element sets this when its dialog returns false, and InitializeHelpScreens clears it.
        /// </summary>
        public bool DisableContextualHelp { get; set; }

        /// <summary>
        /// A null view model stops every screen, active or not. Otherwise, only the active screen
        /// whose ViewModel equals the given one is stopped, and a miss is logged.
        /// </summary>
        public void Stop(IContextualHelpViewModel viewModel)
        {
            if (!ContextualHelpScreens.Any())
            {
                _logger.Error("Empty contextual help list");
                return;
            }

            if (viewModel == null)
            {
                foreach (var screen in ContextualHelpScreens)
                {
                    screen.StopContextualHelp();
                }
                return;
            }

            var activeScreenToBeStopped =
                ContextualHelpScreens.FirstOrDefault(v => v.Active && v.ViewModel == viewModel);

            if (activeScreenToBeStopped == null)
            {
                _logger.Error($"Cannot stop {viewModel.GetType().Name} because is not active");
                return;
            }

            activeScreenToBeStopped.StopContextualHelp();
        }
    }
}
