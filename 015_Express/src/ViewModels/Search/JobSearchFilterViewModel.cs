/*
 * Backs a search filter screen where the user edits job keywords and a location, sees grouped
 * suggestions while typing, and returns the chosen criteria to the screen that opened it. Prepare
 * reads the mode, button title and any resolved address from JobSearchFilterParameters, and
 * Initialize then loads the stored criteria, the recent searches and the device location. Setting
 * PlainTextKeywords or Address runs ProvideSuggestionsCommand, which sends the work to the keyword
 * or location suggestion builder; each builder replaces SuggestionGroups as a whole. Each
 * suggestion's command passes its model back through SelectSuggestion into Keywords or Location,
 * and ApplyFilter or CancelFilter closes the screen with a JobSearchCriteria or with null under
 * JobSearchFilterParameters.RequestCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Serilog;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Models;
using Express.Services.Data;
using MvvmCross.Commands;
using Express.Interfaces;
using Express.MobileApi.Dto;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Jobs.Params;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Suggestions.Enums;
using Express.Configuration;
using Express.Converters;
using Express.Extensions;
using Express.Helpers;
using Express.Messages;
using Express.Models.Shared;
using Express.Services.Data.Impl.Rest;
using Express.Interfaces.Dialog;
using MvvmCross.Navigation;

namespace Express.ViewModels.Search
{
    [ScreenName("Job Search Filter")]
    public class JobSearchFilterViewModel : BaseViewModel
    {
        private readonly ILocationService _locationService;
        private readonly ILogger _logger;

        /// <summary>
        /// Last location reported by the location service; set in Initialize and refreshed on each
        /// UpdateLocationSuggestions call, and read by the "use current location" suggestion when
        /// it is tapped.
        /// </summary>
        private Location _currentLocation;

        public ICommand CancelCommand { get; }
        public ICommand ApplyFilterCommand { get; }

        /// <summary>
        /// Takes a JobSearchFilterOption; the command runs an async lambda, so Execute returns
        /// before the suggestions are loaded.
        /// </summary>
        public ICommand ProvideSuggestionsCommand { get; }

        public string Title => GetTranslation("Search");

        public string KeywordsSearchBarPlaceholderText => GetTranslation("WhatJobAreYouLookingFor");

        public string LocationSearchBarPlaceholderText => GetTranslation("SelectALocation");

        public string ExpressOfficeLocationsText => GetTranslation("ExpressOffices");

        /// <summary>
        /// Jobs mode shows keywords and full recent searches, while other modes such as Offices
        /// work on location only and send empty keywords on apply.
        /// </summary>
        public SearchMode SearchMode { get; set; }

        private string _plainTextKeywords = string.Empty;

        public string PlainTextKeywords
        {
            get => _plainTextKeywords;
            set
            {
                // Text is capped at 255 characters, then parsed into keywords together with the
                // current Keywords list. The backing field is written directly so the Keywords
                // setter does not rebuild the text the user is typing.
                _plainTextKeywords = value.LimitLength(255);
                _keywords = ValueConverter.MatchStringToKeywords(_plainTextKeywords, Keywords);
                this.RaisePropertyChanged(() => PlainTextKeywords);

                // Each keystroke refreshes the keyword suggestions.
                ProvideSuggestionsCommand.Execute(JobSearchFilterOption.Keywords);
            }
        }

        private IEnumerable<IKeyword> _keywords = new List<Keyword>();

        public IEnumerable<IKeyword> Keywords
        {
            get => _keywords;
            set
            {
                _keywords = value;
                // The text is rebuilt from the list so the search bar shows the selected keywords;
                // unlike the PlainTextKeywords setter, this does not trigger suggestions.
                _plainTextKeywords = ValueConverter.KeywordsToString(_keywords);
                this.RaisePropertyChanged(() => PlainTextKeywords);
            }
        }

        private Location _location = new Location();

        public Location Location
        {
            get => _location;
            set
            {
                // Address and ApplyEnabled are derived from Location, so their notifications are
                // raised here as well.
                _location = value;
                this.RaisePropertyChanged(() => Location);
                this.RaisePropertyChanged(() => Address);
                this.RaisePropertyChanged(() => ApplyEnabled);
            }
        }

        public string Address
        {
            // A null Location or the device's current location shows the translated
            // "CurrentLocation" text instead of a stored address.
            get => Location != null && !Location.IsCurrentLocation ? Location.Address : GetTranslation("CurrentLocation");
            set
            {
                // Typed text replaces the whole Location with one that has no coordinates, so it
                // stays unresolved until a suggestion with a PlaceId or the current location is
                // picked.
                Location = new Location
                {
                    Address = value.LimitLength(255),
                    Latitude = CoordinatesHelper.NoCoordinates().Latitude,
                    Longitude = CoordinatesHelper.NoCoordinates().Longitude
                };
                this.RaisePropertyChanged(() => Address);
                ProvideSuggestionsCommand.Execute(JobSearchFilterOption.Location);
            }
        }

        public bool ApplyEnabled => IsApplyEnabled();

        /// <summary>
        /// Returns false only when all three hold: Location exists, its address is empty, and its
        /// coordinates fall outside the valid range. A null Location therefore still counts as
        /// enabled.
        /// </summary>
        private bool IsApplyEnabled()
        {
            // if there is no location => disable
            if (Location != null
                && Location.Address.IsNullOrEmpty()
                && !Location.ToCoordinates().CoordinatesWithinMaxAndMinRange())
            {
                return false;
            }
            return true;
        }

        public bool IsOfficesSearch => SearchMode == SearchMode.Offices;

        public JobSearchFilterViewModel(IDataContext dataContext,
                                        ILogger logger,
                                        IAnalyticsService tracker,
                                        ISettingsService settingsService,
                                        ILocationService locationService,
                                        IParameterService parameterService,
                                        IProcessHUDService processHUDService,
                                        IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, 
                   processHUDService, navigationService)
        {
            _logger = logger;
            _locationService = locationService;

            SuggestionGroups = new List<SuggestionGroupViewModel>();

            CancelCommand = new MvxCommand(CancelFilter);
            // The can-execute check reads ApplyEnabled each time it is evaluated.
            ApplyFilterCommand = new MvxCommand(ApplyFilter, () => ApplyEnabled);
            ProvideSuggestionsCommand = new MvxCommand<JobSearchFilterOption>(async (filterOption) => await ProvideSuggestions(filterOption));

            // A HideSearchMessage from elsewhere in the app closes this screen without returning a
            // result.
            MessengerService.Subscribe<HideSearchMessage>(OnHideSearchMessage);
        }

        private void OnHideSearchMessage(HideSearchMessage obj)
        {
            _navigationService.Close(this);
        }

        public override void Prepare(object parameters)
        {
            // The parameter must be a JobSearchFilterParameters; any other object makes the cast
            // throw InvalidCastException.
            var jobSearchFilterParameters = (JobSearchFilterParameters)parameters;
            SearchMode = jobSearchFilterParameters.SearchMode;
            LocationButtonTitle = jobSearchFilterParameters.LocationTitle;

            if (!jobSearchFilterParameters.ResolvedAddress.IsNullOrEmpty())
            {
                // Only the address is set here, so this Location has no coordinates; Initialize
                // runs later and overwrites it if stored criteria exist.
                Location = new Location { Address = jobSearchFilterParameters.ResolvedAddress };
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            // A failure at any step goes to HandleUnhandledServiceException, and the later steps
            // are skipped; for example, if loading the criteria throws, no recent searches or
            // device location are loaded.
            try
            {
                var jobSearch = await DataContext.JobsService.GetCurrentJobSearchCriteria();
                if (jobSearch != null)
                {
                    Keywords = jobSearch.Keywords;
                    Location = jobSearch.Location;
                }

                await UpdateRecentSearches();

                _currentLocation = await _locationService.GetCurrentLocationAsync();
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private void CancelFilter()
        {
            // A null result tells the caller the user dismissed the filter without applying it.
            CloseWithResult<IJobSearchCriteria>(this, JobSearchFilterParameters.RequestCode, null);
        }

        private void ApplyFilter()
        {
            Tracker.TrackUserFlow(IsOfficesSearch
                                      ? AnalyticsConstants.UserFlowAction.ExecutedOfficeSearch
                                      : AnalyticsConstants.UserFlowAction.ExecutedJobSearch);
            
            // Stored map zoom levels are reset so the results screen does not reuse the zoom from
            // the previous search.
            SettingsService.ResetLastZoomLevels();
            var results = new JobSearchCriteria
            {
                Keywords = SearchMode != SearchMode.Jobs ? new List<IKeyword>() : Keywords,
                Location = Location
            };

            CloseWithResult<IJobSearchCriteria>(this, JobSearchFilterParameters.RequestCode, results);
        }

        private async Task ProvideSuggestions(JobSearchFilterOption filterOption)
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // Any other option value does nothing.
                switch (filterOption)
                {
                    case JobSearchFilterOption.None:
                        await UpdateRecentSearches();
                        break;
                    case JobSearchFilterOption.Keywords:
                        await UpdateKeywordsSuggestions();
                        break;
                    case JobSearchFilterOption.Location:
                        await UpdateLocationSuggestions();
                        break;
                }
            });
        }

        private async Task SelectSuggestionToEnableLocation()
        {
            await _locationService.EnableLocationServicesAsync();
            // Refreshing after the enable request swaps the "EnableLocation" entry for
            // "UseCurrentLocation" when the service is now on.
            await UpdateLocationSuggestions();
        }

        private async Task SelectSuggestion(object suggestion)
        {
            try
            {
                // Cases are matched in order: a Location becomes the new location, an IKeyword is
                // added to the keyword list, and a full saved criteria restores both fields. A
                // null model, such as the enable-location entry, is ignored.
                switch (suggestion)
                {
                    case Location location:
                        await SelectLocationSuggestion(location);
                        break;

                    case IKeyword keyword:
                        SelectKeywordSuggestion(keyword);
                        break;

                    case IJobSearchCriteria jobSearch:
                        Keywords = jobSearch.Keywords;
                        Location = jobSearch.Location;
                        break;

                    case null:
                        break;

                    default:
                        // Thrown inside the try, so an unexpected model type is also routed to
                        // HandleUnhandledServiceException.
                        throw new ArgumentException("Suggestion has an invalid model", "Model");
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private async Task SelectLocationSuggestion(Location location)
        {
            if (location.IsCurrentLocation)
            {
                // Sets the translated label on the object that was passed in.
                location.Address = GetTranslation("CurrentLocation");
            }

            if (!location.PlaceId.IsNullOrEmpty())
            {
                // A PlaceId means the suggestion came from autocomplete, so its coordinates are
                // fetched from the geolocation service. If the response is missing, unsuccessful
                // or carries an error, Location stays unchanged.
                var getGeoLocationResponse = await DataContext.GeoLocationService.GetGeoLocation(location.PlaceId);
                if (getGeoLocationResponse != null && getGeoLocationResponse.Succeed && getGeoLocationResponse.Error == null)
                {
                    Location geoLocation = getGeoLocationResponse.Value;
                    // A new Location is built instead of assigning the response object, so the
                    // setter raises its notifications with just these four fields copied.
                    Location = new Location
                    {
                        Address = geoLocation.Address,
                        Latitude = geoLocation.Latitude,
                        Longitude = geoLocation.Longitude,
                        PlaceId = geoLocation.PlaceId
                    };
                }
            }
            else
            {
                Location = location;
            }
        }

        private void SelectKeywordSuggestion(IKeyword keyword)
        {
            // Example: Keywords [Java (AutoSuggestion), dev (User)] with "Developer" selected
            // gives [Java, Developer]. Selecting "Java" from [Java, Python] moves it to the end,
            // giving [Python, Java].
            var keywords = Keywords.ToList();
            // Remove the last keyword if it is unknow, because the user has typed a string instead of selecting one suggestion
            var lastKeyWord = keywords.LastOrDefault();
            if (lastKeyWord != null && lastKeyWord.Source == KeywordSource.User)
            {
                keywords.Remove(lastKeyWord);
            }

            // Remove previous selection to be the last 
            var previousKeyword = keywords.SingleOrDefault(k => k.Value.Equals(keyword.Value));
            if (previousKeyword != null)
            {
                keywords.Remove(previousKeyword);
            }

            keywords.Add(keyword);
            // Going through the setter rebuilds PlainTextKeywords so the search bar shows the
            // selection.
            Keywords = keywords;

            // Storing the keyword lets GetRecentKeywords offer it later as a recent keyword.
            DataContext.KeywordsService.SaveKeyword(keyword);
        }

        private async Task UpdateRecentSearches()
        {
            var results = await DataContext.JobsService.GetRecentJobSearchCriterias();

            if (SearchMode == SearchMode.Jobs)
            {
                // Jobs mode shows the keywords as the title and the address as the subtitle.
                // Entries whose joined title and subtitle match are merged, and DistinctBy keeps
                // the first one.
                var suggestions = results
                                 .Select(c => new SuggestionViewModel
                                 {
                                     Title = EmptyIfNullOrEmpty(ValueConverter.KeywordsToString(c.Keywords)),
                                     SubTitle = c.Location?.Address ?? GetTranslation("CurrentLocation"),
                                     Image = SuggestionImage.Recent,
                                     Model = c,
                                     SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(c))
                                 })
                                 .DistinctBy(x => x.Title + x.SubTitle)
                                 .ToList();
                SuggestionGroups = new List<SuggestionGroupViewModel> {
                    new SuggestionGroupViewModel
                    {
                        Name = GetTranslation("RecentSearches"),
                        Suggestions = suggestions
                    }
                };
            }
            else
            {
                // Other modes list only the location of each saved search. Entries with the same
                // address text are merged, and the Model is the Location, so a tap only changes
                // Location.
                var suggestions = results
                                  .Select(c => new SuggestionViewModel
                                  {
                                      Title = c.Location?.Address ?? GetTranslation("CurrentLocation"),
                                      Image = SuggestionImage.Recent,
                                      Model = c.Location,
                                      SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(c.Location))
                                  })
                                  .DistinctBy(x => x.Title)
                                  .ToList();
                SuggestionGroups = new List<SuggestionGroupViewModel> {
                    new SuggestionGroupViewModel
                    {
                        Name = GetTranslation("RecentSearches"),
                        Suggestions = suggestions
                    }
                };
            }
        }

        /// <summary>
        /// Start time of the newest keyword autocomplete request whose response was accepted; older
        /// responses are compared against it and dropped when out of date.
        /// </summary>
        private DateTime _newestKeywordsSearchCall;

        /// <summary>
        /// True when there are no keywords or the text ends with ";". For example, "Java;" means
        /// the user is starting a new keyword, so recent keywords are shown.
        /// </summary>
        private bool _shouldDisplayRecentSearches => Keywords.LastOrDefault() == null || PlainTextKeywords.EndsWith("; ".Trim(), StringComparison.CurrentCulture);

        /// <summary>
        /// Needs a last keyword of at least three characters. For example, "Java; de" fails, so
        /// neither branch runs and the current groups stay on screen, while "Java; dev" queries
        /// "dev".
        /// </summary>
        private bool _shouldDisplayKeywordsSuggestions => Keywords.LastOrDefault() != null && !Keywords.Last().Value.IsNullOrEmpty() && Keywords.Last().Value.Length >= 3;

        private async Task UpdateKeywordsSuggestions()
        {
            // The two flags are checked in this order, so trailing ";" text shows recent keywords
            // even if the last parsed keyword has three or more characters.
            if (_shouldDisplayRecentSearches)
            {
                var response = await DataContext.KeywordsService.GetRecentKeywords();
                var suggestions = response
                                 .Select(k => new SuggestionViewModel
                                 {
                                     Title = k.Value,
                                     Image = SuggestionImage.Recent,
                                     Model = k,
                                     SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(k))
                                 })
                                 .ToList();
                SuggestionGroups = new List<SuggestionGroupViewModel> {
                    new SuggestionGroupViewModel
                    {
                        Name = GetTranslation("RecentSearches"),
                        Suggestions = suggestions
                    }
                };
            }
            else if (_shouldDisplayKeywordsSuggestions)
            {
                var lastKeyword = Keywords.LastOrDefault();
                if (lastKeyword?.Value == null)
                {
                    return;
                }

                var suggestionGroups = new List<SuggestionGroupViewModel>();
                var keywordQuery = lastKeyword.Value;
                // The start time is taken before the await so it can be compared with requests
                // started later.
                var callTime = DateTime.Now;

                var autoCompletionResult = await DataContext.KeywordsService.GetAutoCompletionSuggestions(keywordQuery);
                // Validations to prevent from responses changing the suggestions panel 
                // while the user hasnt typed any word (keywords suggestion panel is open)
                if (!_shouldDisplayKeywordsSuggestions)
                {
                    return;
                }
                // Example: a request for "dev" starts at t1 and one for "deve" at t2. If "deve"
                // answers first, t2 is stored; when "dev" answers later, t1 < t2 and the last
                // keyword is now "deve", so that answer is dropped.
                if (callTime < _newestKeywordsSearchCall && Keywords.LastOrDefault()?.Value != keywordQuery)
                {
                    return;
                }
                _newestKeywordsSearchCall = callTime;

                // A null value only leaves out the autocomplete group; the related-titles query
                // below still runs.
                if (autoCompletionResult.Value != null)
                {
                    var suggestionsFromKeywordsAutocomplete = new SuggestionGroupViewModel
                    {
                        Name = $"{GetTranslation("ResultsFor")} \"{lastKeyword.Value}\"",
                        Suggestions = autoCompletionResult.Value
                                                          .Select(s => new Keyword { Value = s, Source = KeywordSource.AutoSuggestion })
                                                          .Select(m => new SuggestionViewModel
                                                          {
                                                              Title = m.Value,
                                                              Image = SuggestionImage.Keyword,
                                                              Model = m,
                                                              SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(m))
                                                          })
                                                          .ToList()
                    };
                    suggestionGroups.Add(suggestionsFromKeywordsAutocomplete);
                }

                var relatedTitlesQuery = lastKeyword.Value;

                // A second query, limited to the PSC filter; its Matches and AdjustedMatches are
                // joined into one group. Only the display check is repeated after it.
                var suggestionsResponse = await DataContext.KeywordsService.GetSuggestions(relatedTitlesQuery, 
                    new List<SuggestionFilter> { SuggestionFilter.PSC });
                // Validation to prevent from responses changing the suggestions panel 
                // while the user hasnt typed any word (keywords suggestion panel is open)
                if (!_shouldDisplayKeywordsSuggestions)
                {
                    return;
                }

                if (suggestionsResponse.Value != null)
                {
                    var suggestionGroup = new SuggestionGroupViewModel
                    {
                        Name = GetTranslation("NearResults"),
                        Suggestions = suggestionsResponse.Value
                                                         .Matches.Concat(suggestionsResponse.Value.AdjustedMatches)
                                                         .Select(s => new Keyword { Value = s, Source = KeywordSource.AutoSuggestion })
                                                         .Select(m => new SuggestionViewModel
                                                         {
                                                             Title = m.Value,
                                                             Image = SuggestionImage.Keyword,
                                                             Model = m,
                                                             SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(m))
                                                         })
                                                         .ToList()
                    };
                    suggestionGroups.Add(suggestionGroup);
                }

                // The list is assigned even when empty, which clears the panel if neither response
                // had a value.
                SuggestionGroups = suggestionGroups;
            }
        }

        public async Task UpdateLocationSuggestions()
        {
            var results = new List<SuggestionViewModel>();
            // The first entry is always a single action: turning on location services when they
            // are off, or using the freshly fetched device location when they are on.
            var isLocationServiceEnabled = await _locationService.IsEnabledAsync();

            if (!isLocationServiceEnabled)
            {
                results.Add(new SuggestionViewModel
                {
                    Title = GetTranslation("EnableLocation"),
                    Image = SuggestionImage.CurrentLocation,
                    SelectionCommand = new MvxAsyncCommand(() => SelectSuggestionToEnableLocation())
                });
            }
            else
            {
                _currentLocation = await _locationService.GetCurrentLocationAsync();
                results.Add(new SuggestionViewModel
                {
                    Title = GetTranslation("UseCurrentLocation"),
                    Image = SuggestionImage.CurrentLocation,
                    Model = _currentLocation,
                    SelectionCommand = new MvxAsyncCommand((() => SelectSuggestion(_currentLocation)))
                });
            }

            // Autocomplete starts at three characters, and spaces count toward the length. For
            // example, "Par" queries, while "Pa" lists only the current-location entry and saved
            // locations.
            if (Location != null
                && !Location.Address.IsNullOrWhiteSpace()
                && Location.Address.Length >= 3)
            {
                try
                {
                    // At most 10 places are requested. A failed response adds nothing, and an
                    // exception is logged here so the saved locations below still load.
                    Response<IEnumerable<Location>> getAutocompleteResponse = await DataContext.GeoLocationService.GetAutocomplete(Location.Address, 10);
                    if (getAutocompleteResponse != null && getAutocompleteResponse.Succeed && getAutocompleteResponse.Error == null)
                    {
                        var autoCompletedLocations = getAutocompleteResponse.Value
                                                                            .Select(m => new SuggestionViewModel
                                                                            {
                                                                                Title = m.Address,
                                                                                Image = SuggestionImage.SearchLocation,
                                                                                Model = m,
                                                                                SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(m))
                                                                            });
                        results.AddRange(autoCompletedLocations);
                    }
                }
                catch (Exception e)
                {
                    _logger.Error(e, $"Error fetching location suggestions for {Location.Address}");
                }
            }

            // Recent locations come from the location service, limited by the configured
            // saved-locations limit, not from the job search history.
            var suggestions = await _locationService.GetLatestSavedLocationsAsync(LocationServiceConfiguration.SavedLocationsLimit);

            var recentLocations = new SuggestionGroupViewModel
            {
                Name = GetTranslation("RecentSearches"),
                Suggestions = suggestions.Select(s => new SuggestionViewModel
                {
                    Title = s.Address,
                    Image = SuggestionImage.Recent,
                    Model = s,
                    SelectionCommand = new MvxAsyncCommand(async () => await SelectSuggestion(s))
                })
                .ToList()
            };


            var searchBasedSuggestions = new SuggestionGroupViewModel
            {
                Name = $"{GetTranslation("ResultsFor")} \"{Location?.Address}\"",
                Suggestions = results
            };


            // The search-based group is placed first so the current-location entry and the matches
            // appear above the saved locations.
            SuggestionGroups = new List<SuggestionGroupViewModel> { searchBasedSuggestions, recentLocations };
        }

        /// <summary>
        /// Turns a null string into string.Empty, so a saved search with no keywords gets a blank
        /// title instead of null.
        /// </summary>
        internal static string EmptyIfNullOrEmpty(string text)
        {
            if (!text.IsNullOrEmpty())
            {
                return text;
            }
            return string.Empty;
        }

        #region Bindable Properties

        private string _locationButtonTitle;

        public string LocationButtonTitle
        {
            get => _locationButtonTitle;
            // SetProperty raises the change notification only when the value actually differs.
            set => SetProperty(ref _locationButtonTitle, value);
        }

        private IEnumerable<SuggestionGroupViewModel> _suggestionGroups;

        public IEnumerable<SuggestionGroupViewModel> SuggestionGroups
        {
            get => _suggestionGroups;
            // The setter raises a notification on every assignment, because the suggestion
            // builders always assign a new list rather than editing the existing one.
            set
            {
                _suggestionGroups = value;
                this.RaisePropertyChanged(() => SuggestionGroups);
            }
        }

        #endregion
    }
}
