/*
 * Shows a swipeable pager of job details over a list of jobs handed in through
 * JobDetailsPagerParameters. Prepare stores that list, the coordinates, the location suffix and
 * the starting index. GetViewModel builds a JobDetailsViewModel for a page on first request and
 * caches it by index, so later requests for that page reuse the same instance. The title shows the
 * one-based position among the jobs. When the pager is deactivated it publishes an
 * UpdateListingsViewItemsMessage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Shared;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Search
{
	[ScreenName("Job Details Pager")]
	public class JobDetailsPagerViewModel : BaseViewModel, MvxLightPagerModelProvider<JobDetailsViewModel>
    {
        /// <summary>
        /// Navigation parameters: CurrentIndex is zero-based into Jobs, and Coordinates and
        /// LocationTextSuffix are handed to every page.
        /// </summary>
        public class JobDetailsPagerParameters
        {
            public int CurrentIndex { get; set; }
            public IEnumerable<IJobResponse> Jobs { get; set; }
            public ICoordinates Coordinates { get; set; }
            public string LocationTextSuffix { get; set; }
        }

        /// <summary>
        /// Page view models keyed by page index, filled lazily by GetViewModel and kept for the
        /// pager's lifetime.
        /// </summary>
        private readonly IDictionary<int, JobDetailsViewModel> _items;
        private IList<IJobResponse> _jobsResponse;
	    private ICoordinates _coordinates;
        private readonly IMvxViewModelLoader _viewModelLoader;
        
        private string _locationSuffix;
        private int _currentJobIndex;

        public JobDetailsPagerViewModel(
			IDataContext dataContext,
			ILogger logger,
			IAnalyticsService tracker,
			ISettingsService settingsService,
			IParameterService parameterService,
			IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IMvxViewModelLoader viewModelLoader)
			: base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
            _viewModelLoader = viewModelLoader;
            BackCommand = new MvxCommand (DoBack);

            _items = new Dictionary<int, JobDetailsViewModel>();
		}

        public override void Prepare(object parameters)
        {
            // Parameters of any other type, or null, leave every field unset.
            var jobDetailsParameters = parameters as JobDetailsPagerParameters;
            if (jobDetailsParameters != null)
            {
                CurrentJobIndex = jobDetailsParameters.CurrentIndex;
                // Copies the jobs into a list so GetViewModel can index them and Count can read
                // them.
                _jobsResponse = jobDetailsParameters.Jobs.ToList();
                _coordinates = jobDetailsParameters.Coordinates;
                _locationSuffix = jobDetailsParameters.LocationTextSuffix;
            }
        }

        public JobDetailsViewModel GetViewModel(int index)
        {
            // A cached page is returned as is; its job, position and suffix are not refreshed.
            if (_items.ContainsKey(index))
            {
                return _items[index];
            }

	        // New pages come from the MvvmCross loader and then receive this page's job, the
	        // shared coordinates and the shared suffix.
	        var viewModel = _viewModelLoader.LoadViewModel<JobDetailsViewModel>();
            viewModel.CurrentJobOffer = _jobsResponse[index];
            viewModel.CurrentPosition = _coordinates;
            viewModel.LocationTextSuffix = _locationSuffix;
            _items.Add(index, viewModel);
            return viewModel;
        }

		public ICommand BackCommand { get; }

		private void DoBack ()
		{
		    _navigationService.Close(this);
		}

	    public string FirstTitleLine => GetTranslation("JobDetails");

	    public string SecondTitleLine
		{
			get
			{
				var of = GetTranslation("of");
			    // The index is zero-based, so index 0 of 12 jobs reads "1 of 12".
			    return $"{CurrentJobIndex + 1} {@of} {Count}";
			}
		}

		public override void OnDeactivated()
		{
			base.OnDeactivated ();

            // Publishes on every deactivation, whichever page is showing.
            MessengerService.Publish(new UpdateListingsViewItemsMessage(this));
		}

		public int CurrentJobIndex
		{
			get { return _currentJobIndex; }
			set 
			{
				SetProperty (ref _currentJobIndex, value);
				// The subtitle is built from the index, so it is re-raised on every index change.
				RaisePropertyChanged (() => SecondTitleLine);
			}
		}

		public async Task SetViewPreviouslyViewedState (int index)
		{
			try {
				// Creates and caches the page's view model if it does not exist yet. Any exception
				// is passed to HandleUnhandledServiceException instead of reaching the caller.
				await GetViewModel (index).SetViewPreviouslyViewedState ();
			} catch (Exception e) {
				await HandleUnhandledServiceException (e);
			}
		}

		public int Count
		{
            get
            {
                return _jobsResponse.Count;
            }
		}
	} 
}
