/*
 * Backs the refine-search screen, where the user picks jobs or offices mode, one sort order and a
 * search radius, then applies or cancels. Prepare copies the incoming FilterJobsParameters into
 * the view model and raises change notifications, and the commands then edit that state. Each
 * search mode keeps its own set of sort checkboxes, so switching modes brings back the choice last
 * made in that mode. The radius is tied to a slider in steps of 5 units, with defaults that depend
 * on whether the user's distance unit is miles or kilometers. Apply closes the screen and returns
 * a new FilterJobsParameters holding the chosen sort type, radius and mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models.Shared;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Search
{
	[ScreenName("Refine Search Screen")]
	public class FilterJobsViewModel : BaseViewModel
	{
	    /// <summary>
	    /// Per search mode, maps each checkbox property name ("SearchByTitle", "SearchByDistance",
	    /// "SearchByRelevance") to whether it is checked; the SearchBy* properties read and write
	    /// the entry for the current _searchMode.
	    /// </summary>
	    private readonly Dictionary<SearchMode, Dictionary<string, bool>> _checkBoxesValuesDictionary;
	    /// <summary>
	    /// Bounds from Prepare; zero makes MinSearchRadius and MaxSearchRadius fall back to their
	    /// unit-based defaults.
	    /// </summary>
	    private float _closestRadius;
		private float _furthestRadius;
		private bool _searchJobsSelected;
		private bool _searchOfficesSelected;
		private float _searchRadius;
		private float _sliderValue;
	    private SearchMode _searchMode;

        public JobSearchViewType ViewType { get; set; }
	    /// <summary>
	    /// Passed to CloseWithResult in DoApply, choosing between the search and track request
	    /// codes by ViewType.
	    /// </summary>
	    public string RequestCode => ViewType == JobSearchViewType.Search
	        ? FilterJobsParameters.SearchFilterJobsRequestCode
	        : FilterJobsParameters.TrackFilterJobsRequestCode;

		public RefineMode RefineMode { get; set; }

		/// <summary>
		/// True only on the Search view, outside Offices mode, and when Prepare received
		/// RelevanceEnabled.
		/// </summary>
		public bool SortingByRelevanceAvailable =>
		    ViewType == JobSearchViewType.Search && _searchMode != SearchMode.Offices && SortingByRelevanceEnabled;

		public bool SortingByRelevanceEnabled { get; private set; }

	    public FilterJobsViewModel(
			IDataContext dataContext,
			ILogger logger,
			IAnalyticsService tracker,
			ISettingsService settingsService,
			IParameterService parameterService,
			IProcessHUDService processHUDService,
			IMvxNavigationService navigationService)
			: base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
	    {
	        // Both modes start with Distance checked and Title and Relevance unchecked.
	        _checkBoxesValuesDictionary = GetDefaultCheckBoxesValuesDictionary();

            BackCommand = new MvxCommand(DoBack);
            ApplyCommand = new MvxCommand(DoApply);
            TitleCommand = new MvxCommand(DoTitle);
            DistanceCommand = new MvxCommand(DoDistance);
            RelevanceCommand = new MvxCommand(DoRelevance);
            SelectJobsModeCommand = new MvxCommand(() => DoSelectSearchMode(SearchMode.Jobs));
            SelectOfficesModeCommand = new MvxCommand(() => DoSelectSearchMode(SearchMode.Offices));

            // Default radius before Prepare runs: 50 for miles, 80 otherwise.
            _searchRadius = settingsService.GetDistanceUnitForUser() == Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
                ? 50
                : 80;
		}

	    public override void Prepare(object parameters)
	    {
	        // Anything other than FilterJobsParameters, null included, leaves the defaults
	        // untouched and raises no notifications.
	        if (!(parameters is FilterJobsParameters filterParameters))
	        {
	            return;
	        }

	        ViewType = filterParameters.ViewType;
	        RefineMode = filterParameters.RefineMode;
	        // Must come before the SearchBy* assignments below, because those setters write into
	        // the dictionary of the current _searchMode.
	        SelectSearchMode(filterParameters.SearchMode);

	        SearchByTitle = filterParameters.SortingType == RefineMessage.SortingBy.Title;
	        SearchByDistance = filterParameters.SortingType == RefineMessage.SortingBy.Distance;
	        SearchByRelevance = filterParameters.SortingType == RefineMessage.SortingBy.Relevance;
	        SortingByRelevanceEnabled = filterParameters.RelevanceEnabled;

	        // The radius set here is overwritten by ConfigureSliderValue and rounded up to a
	        // multiple of 5: 47 gives slider ceil(9.4) = 10 and radius 50.
	        SearchRadius = filterParameters.CurrentSearchRadius;
	        _closestRadius = filterParameters.MinSearchRadius;
	        _furthestRadius = filterParameters.MaxSearchRadius;
	        ConfigureSliderValue();

	        UpdateProperties();
	    }

	    protected override async void FeatureSettingsUpdate(FeatureSettingsUpdateMessage message)
	    {
	        // Returns when the feature settings could not be fetched or the radius filter is
	        // active. The screen is closed only after a successful fetch that reports the feature
	        // inactive.
	        if (!message.IsFeatureSettingGetSuccessfully || message.FeatureSettingsResponse.IsFeatureSettingActive(FeatureSettingType.FilterMapSearchResultsByRadius))
	        {
	            return;
	        }

	        // The user must dismiss the locked-out dialog before the screen closes.
	        await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("ThisFeatureLockedOut")), "");
	        await _navigationService.Close(this);
	    }

	    public ICommand BackCommand { get; }
		public ICommand ApplyCommand { get; }
		public ICommand TitleCommand { get; }
		public ICommand RelevanceCommand { get; }
		public ICommand DistanceCommand { get; }
		public ICommand SelectJobsModeCommand { get; }
		public ICommand SelectOfficesModeCommand { get; }

		private void DoSelectSearchMode(SearchMode mode)
		{
		    // Switching mode swaps which per-mode checkbox set the SearchBy* properties expose, so
		    // UpdateProperties re-raises them along with the mode-dependent texts.
		    SelectSearchMode(mode);
		    UpdateProperties();
		}

		private void DoBack()
		{
		    _navigationService.Close(this);
		}

		private void DoApply()
		{
            // Distance is the fallback when no box is checked. Title takes precedence over
            // Relevance if both are somehow set.
            var sortingType = RefineMessage.SortingBy.Distance;
            if (SearchByTitle)
            {
                sortingType = RefineMessage.SortingBy.Title;
            }
            else if (SearchByRelevance)
            {
                sortingType = RefineMessage.SortingBy.Relevance;
            }

            // The result carries only sort type, radius and mode. View type, refine mode and
            // radius bounds are not sent back.
            CloseWithResult(this, RequestCode, new FilterJobsParameters
            {
                SortingType = sortingType,
                CurrentSearchRadius = SearchRadius,
                SearchMode = _searchMode
            });
		}

		private void DoTitle()
		{
		    // Each sort command checks its own box and clears the others in the current mode, so
		    // the boxes act like radio buttons.
		    UpdateCheckBoxesValue(nameof(SearchByTitle));
		}

		private void DoDistance()
		{
		    UpdateCheckBoxesValue(nameof(SearchByDistance));
        }

		private void DoRelevance()
		{
		    UpdateCheckBoxesValue(nameof(SearchByRelevance));
		}

		public string TitleText => GetTranslation("RefineResults");

		public string CancelText => GetTranslation("Cancel");

		public string ApplyText => GetTranslation("Apply");

		/// <summary>
		/// Label text follows the mode: job wording for Jobs, office wording for any other mode.
		/// </summary>
		public string FilterOptionsText => GetTranslation(_searchMode == SearchMode.Jobs ? "SortListByJobs" : "SortListByOffices");

		public string SearchByText => GetTranslation("SearchBy");

		public string JobListingsButtonTitle => GetTranslation("JobListings");

		public string ExpressOfficesButtonTitle => GetTranslation("ExpressOffices");

		public string SortByTitleText => GetTranslation(_searchMode == SearchMode.Jobs ? "SortByJobTitle" : "SortByOfficeName");

		public string SortByDistanceText => GetTranslation("SortByDistance");

        public string SortBySearchRadiusText => GetTranslation("SortBySearchRadius");

        public string SortByRelevanceText => GetTranslation("Relevance");

        public bool SearchJobsSelected
        {
            get => _searchJobsSelected;
            set => SetProperty(ref _searchJobsSelected, value);
        }

        public bool SearchOfficesSelected
        {
            get => _searchOfficesSelected;
            set => SetProperty(ref _searchOfficesSelected, value);
        }

        public float SearchRadius
        {
            get => _searchRadius;
            set
            {
                // Every value is rounded up to a whole number before storing, e.g. 12.3 becomes
                // 13, and the radius label is refreshed with it.
                _searchRadius = (float) Math.Ceiling(value);
                RaisePropertyChanged(() => SearchRadius);
                RaisePropertyChanged(() => SearchRadiusText);
            }
        }

        public float SliderValue
        {
            get => _sliderValue;
            set
            {
                // The slider counts steps of 5 units: slider 10 gives SearchRadius 50. Setting it
                // also goes through the SearchRadius setter, which raises that property's
                // notifications.
                _sliderValue = (float) Math.Ceiling(value);
                SearchRadius = _sliderValue * 5;
            }
        }

        public string SearchRadiusText
        {
            get
            {
                var distanceUnit = SettingsService.GetDistanceUnitForUser() == Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
                    ? GetTranslation("DistanceUnitMilesShort")
                    : GetTranslation("DistanceUnitKilometersShort");

                // The radius is already whole, so "0.##" prints it with no decimals, e.g. "50"
                // followed by the short unit text.
                return $"{SearchRadius:0.##} {distanceUnit}";
            }
        }

        public float MinSearchRadius
        {
            get
            {
                // The default minimum is 5 in either unit, used only while _closestRadius is 0.
                var closestSearch = SettingsService.GetDistanceUnitForUser() == Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
                    ? 5
                    : 5;
                return (float) Math.Ceiling(_closestRadius != 0 ? _closestRadius : closestSearch);
            }
        }

        public float MaxSearchRadius
        {
            get
            {
                // The default maximum is 250 for miles or 300 otherwise, used only while
                // _furthestRadius is 0.
                var furthestSearch = SettingsService.GetDistanceUnitForUser() == Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
                    ? 250
                    : 300;
                return (float)Math.Ceiling(_furthestRadius != 0 ? _furthestRadius : furthestSearch);
            }
        }

        public float MinSliderValue
        {
            get
            {
                // The slider's lower end in 5-unit steps, never below 0: a minimum of 5 gives 1.
                var value = (float) Math.Ceiling(MinSearchRadius / 5);
                return value >= 0
                    ? value
                    : 0;
            }
        }

        public float MaxSliderValue
        {
            get
            {
                // The slider's upper end in 5-unit steps: 250 gives 50 and 300 gives 60.
                var value = (float)Math.Ceiling(MaxSearchRadius / 5);
                return value >= 0
                    ? value
                    : 0;
            }
        }

        private string UnitText
        {
            get
            {
                var unitText = SettingsService.GetDistanceUnitForUser() == Express.MobileApi.Dto.Parameters.Shared.Enums.DistanceUnit.Miles
                    ? GetTranslation("DistanceUnitMiles")
                    : GetTranslation("DistanceUnitKilometers");

                // A missing translation becomes an empty string, so the min and max labels end in
                // a trailing space rather than failing.
                unitText = unitText ?? "";

                return unitText;
            }
        }

        public string MinSearchRadiusText => $"{MinSearchRadius:0.##} {UnitText}";

        public string MaxSearchRadiusText => $"{MaxSearchRadius:0.##} {UnitText}";

        public bool SearchByTitle
	    {
	        // Reads the entry for the current mode, so the value changes when the mode changes
	        // even without a setter call.
	        get => _checkBoxesValuesDictionary[_searchMode]["SearchByTitle"];
	        set
	        {
	            _checkBoxesValuesDictionary[_searchMode]["SearchByTitle"] = value;
	            RaisePropertyChanged(() => SearchByTitle);
	        }
	    }

	    public bool SearchByDistance
	    {
	        get => _checkBoxesValuesDictionary[_searchMode]["SearchByDistance"];
	        set
	        {
	            _checkBoxesValuesDictionary[_searchMode]["SearchByDistance"] = value;
	            RaisePropertyChanged(() => SearchByDistance);
	        }
	    }

	    public bool SearchByRelevance
	    {
	        get => _checkBoxesValuesDictionary[_searchMode]["SearchByRelevance"];
	        set
	        {
	            _checkBoxesValuesDictionary[_searchMode]["SearchByRelevance"] = value;
	            RaisePropertyChanged(() => SearchByRelevance);
	        }
	    }

	    private void SelectSearchMode(SearchMode mode)
	    {
	        _searchMode = mode;
	        // Exactly one of the two mode flags is true for Jobs or Offices, and both are false
	        // for any other mode value.
	        SearchJobsSelected = mode == SearchMode.Jobs;
	        SearchOfficesSelected = mode == SearchMode.Offices;
	    }

        /// <summary>
        /// Raises every property whose value depends on _searchMode. It is called after Prepare and
        /// after a mode switch.
        /// </summary>
        private void UpdateProperties()
		{
            RaisePropertyChanged(() => FilterOptionsText);
            RaisePropertyChanged(() => SortByTitleText);
		    RaisePropertyChanged(() => SortingByRelevanceAvailable);
		    RaisePropertyChanged(() => SearchByTitle);
		    RaisePropertyChanged(() => SearchByDistance);
		    RaisePropertyChanged(() => SearchByRelevance);
        }

	    private Dictionary<SearchMode, Dictionary<string, bool>> GetDefaultCheckBoxesValuesDictionary()
	    {
	        return new Dictionary<SearchMode, Dictionary<string, bool>>
	        {
	            {
	                SearchMode.Jobs,
	                new Dictionary<string, bool>
	                {
	                    ["SearchByTitle"] = false,
	                    ["SearchByDistance"] = true,
	                    ["SearchByRelevance"] = false
	                }
	            },
                {
                    SearchMode.Offices,
                    new Dictionary<string, bool>
                    {
                        ["SearchByTitle"] = false,
                        ["SearchByDistance"] = true,
                        ["SearchByRelevance"] = false
                    }
                }
	        };
	    }

	    /// <summary>
	    /// All three checkbox properties are raised because ChangeDictionaryValues can change all
	    /// of them at once.
	    /// </summary>
	    private void UpdateCheckBoxesValue(string key)
	    {
	        ChangeDictionaryValues(key);
	        RaisePropertyChanged(() => SearchByTitle);
	        RaisePropertyChanged(() => SearchByDistance);
		    RaisePropertyChanged(() => SearchByRelevance);
	    }

	    private void ConfigureSliderValue()
        {
            // Derives the slider position from the radius, which then sets SearchRadius back to
            // slider × 5.
            SliderValue = (float)Math.Ceiling(SearchRadius / 5);
        }

	    private void ChangeDictionaryValues(string key)
	    {
	        var dict = _checkBoxesValuesDictionary[_searchMode];

	        // Walks the current mode's entries, setting the matching key to true and every other
	        // key to false. A key that is not present leaves all three false.
	        for (var i = 0; i < dict.Count; i++)
	        {
	            var item = dict.ElementAt(i);
	            if (item.Key == key)
	            {
	                _checkBoxesValuesDictionary[_searchMode][item.Key] = true;
	            }
	            else
	            {
	                _checkBoxesValuesDictionary[_searchMode][item.Key] = false;
	            }
	        }
	    }
	}
}
