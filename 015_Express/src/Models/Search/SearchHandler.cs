/*
 * Runs a job or office search, depending on the search mode held in settings, and reports each
 * stage through events. Fetch works out the criteria in a fixed order: the criteria passed in,
 * then the most recent saved criteria, then criteria built from the device location. If it finds
 * none, or IsActive is false, it cancels. Otherwise it stores the criteria in
 * _currentFetchingCriteria, saves them, copies them into search settings, queries jobs or offices
 * and stores Result before raising SearchFinishedEvent. UpdateUserLocationIfRequired starts a new
 * Fetch only when the device has moved at least 0.5 km from both the last accepted position and
 * the coordinates held in settings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Express.Converters;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Refresh;
using Express.Messages;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.PayStatements;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Models.Helpers;
using Express.Models.PayStatements;
using Express.Models.Shared;
using Express.Services.Data.Impl.Rest;
using Express.ViewModels.Search;
using MvvmCross.Plugin.Messenger;
using Serilog;
using Xamarin.Essentials;

namespace Express.Models.Search
{
	public class SearchHandler : ISearchHandler, IValidDataContextUsageEvidence
	{
		public event EventHandler SearchDataClearedEvent;
		public event EventHandler SearchStartedEvent;
		public event EventHandler<SearchUpdateEventArgs> SearchUpdateEvent;
		public event EventHandler SearchCanceledEvent;
		public event EventHandler<SearchFinishedEventArgs> SearchFinishedEvent;
		private readonly ISearchSettingsService _searchSettingsService;
		private readonly IDataContext _dataContext;
		private readonly ILocationService _locationService;
		private readonly IMvxMessenger _messenger;
		private readonly ILogger _logger;
		/// <summary>
		/// The same 0.5 km threshold is used for the check against the last accepted position and
		/// for the check against the settings coordinates.
		/// </summary>
		private const double SignificantLocationChangeInKilometers = 0.5;

	
		/// <summary>
		/// This is null until the first successful criteria step in Fetch. RaiseSearchUpdateEvent,
		/// SortByRelevanceIfKeywordsAvailable, UpdateSearchSettings and
		/// UpdateUserLocationIfRequired read it, the last to keep the current keywords.
		/// </summary>
		internal IJobSearchCriteria _currentFetchingCriteria;
		/// <summary>
		/// Last device position that passed the movement check. It stays null until then, so the
		/// first reading always passes that check.
		/// </summary>
		private ICoordinates _userCoordinates;

		/// <summary>
		/// Fetch reads this only after resolving the criteria, so the location lookups still run
		/// while the handler is inactive.
		/// </summary>
		public bool IsActive { private get; set; }
		public double DistanceInMeters => GetDistanceInMeters();
		/// <summary>
		/// ClearResults sets this to null, and GetDistanceFromSearch reads its Coordinates.
		/// </summary>
		public ISearchResult Result { get; private set; }

		public SearchHandler(ISearchSettingsService searchSettingsService,
		                     IDataContext dataContext,
		                     ILocationService locationService,
		                     IMvxMessenger messenger,
		                     ILogger logger)
		{
			_searchSettingsService = searchSettingsService;
			_dataContext = dataContext;
			_locationService = locationService;
			_messenger = messenger;
			_logger = logger;
			_dataContext.SetValidDataContextUsageEvidence(this);
		}

		/// <summary>
		/// When cached is true the current Result stays in place and the request uses Cached mode;
		/// otherwise the results are cleared first and Auto mode is used. When updateMap is false,
		/// SearchUpdateEvent is not raised. SearchStartedEvent is always raised first.
		/// </summary>
		public async Task Fetch(IJobSearchCriteria searchCriteria = null, bool cached = false, bool updateMap = true)
		{
			SearchStartedEvent?.Invoke(this, EventArgs.Empty);
			var currentSearchCriteria = await CreateCurrentSearchCriteria(searchCriteria);
			if (currentSearchCriteria == null || !IsActive)
			{
				SearchCanceledEvent?.Invoke(this, EventArgs.Empty);
				return;
			}

			// This field must be set before the next three steps, because the update event, the
			// sorting default and the settings copy all read it.
			_currentFetchingCriteria = currentSearchCriteria;
			await _dataContext.JobsService.SaveJobSearchCriteria(currentSearchCriteria);
			UpdateSearchSettings(currentSearchCriteria);

			if (updateMap)
				RaiseSearchUpdateEvent();

			if (!cached)
				ClearResults();

			var requestMode = cached ? CachedRequestMode.Cached : CachedRequestMode.Auto;
			// The mode is read again here. CreateCurrentSearchCriteria has already copied the same
			// value onto the criteria.
			if (_searchSettingsService.GetSearchMode() == SearchMode.Jobs)
			{
				await SearchJobs(requestMode);
			}
			else
			{
				await SearchOffices(requestMode);
			}
		}


		private async Task SearchJobs(CachedRequestMode requestMode)
		{
			// The parameters come from settings, which UpdateSearchSettings has just filled from
			// the current criteria.
			var jobParameters = _searchSettingsService.GetJobSearchParams();
			var jobResponse = await _dataContext.JobsService.GetJobPostings(jobParameters, requestMode);
			// Result is set whether or not the request succeeded; success, type and error reach
			// listeners only through SearchFinishedEvent.
			Result = new JobsSearchResult(jobResponse.Value);
			SortByRelevanceIfKeywordsAvailable();
			RaiseJobSearchFinishedEvent(jobResponse);
		}

		private void RaiseJobSearchFinishedEvent(Response <IFindJobsResponse> jobResponse)
		{
			SearchFinishedEvent?.Invoke(this, new SearchFinishedEventArgs(jobResponse.Succeed, jobResponse.Type, jobResponse.Error));
		}

		private async Task SearchOffices(CachedRequestMode requestMode)
		{
			var officesParameters = _searchSettingsService.GetOfficeSearchParams();
			var officeResponse = await _dataContext.OfficesService.GetOffices(officesParameters, requestMode);
			// Applied dates are added only when the response has a value, because
			// ExtendAppliedOffices walks its office list.
			if (officeResponse.Value != null)
				await ExtendAppliedOffices(officeResponse.Value);
			Result = new OfficesSearchResult(officeResponse.Value);
			RaiseOfficeSearchFinishedEvent(officeResponse);
		}

		/// <summary>
		/// Fetches the offices tracked with status Applied and matches each found office to them by
		/// SiteCtlNum. For example, a found office 12 with a tracked entry 12 gets that entry's
		/// AppliedAt, and a found office 15 with no entry gets null. When the tracked list has no
		/// value, the offices are left unchanged.
		/// </summary>
		private async Task ExtendAppliedOffices(IFindOfficeResponse officeResponse)
		{
			var trackedOfficesResponse = await _dataContext.OfficesService.GetTrackedOffices(Express.MobileApi.Dto.Parameters.Shared.Enums.TrackedOfficeStatus.Applied);
			if (trackedOfficesResponse.Value != null)
			{
				foreach (var office in officeResponse.Offices)
				{
					var tracked = trackedOfficesResponse.Value.FirstOrDefault(x => x.SiteCtlNum == office.SiteCtlNum);
					office.AppliedAt = tracked?.AppliedAt;
				}
			}
		}

		private void RaiseOfficeSearchFinishedEvent(Response<IFindOfficeResponse> officeResponse)
		{
			SearchFinishedEvent?.Invoke(this, new SearchFinishedEventArgs(officeResponse.Succeed, officeResponse.Type, officeResponse.Error));
		}

		/// <summary>
		/// Sets the default job sort to relevance when the criteria have keywords, and to distance
		/// otherwise.
		/// </summary>
		private void SortByRelevanceIfKeywordsAvailable()
		{
			_searchSettingsService.SetDefaultJobSortingType(
				_currentFetchingCriteria.Keywords.Any()
					? RefineMessage.SortingBy.Relevance
					: RefineMessage.SortingBy.Distance);
		}

		private void RaiseSearchUpdateEvent()
		{
			// Keywords are joined into one string for display. The address and coordinates are
			// null when the criteria have no location.
			var keywords = ValueConverter.KeywordsToString(_currentFetchingCriteria.Keywords);
			var location = _currentFetchingCriteria.Location?.Address;
			var coordinates = _currentFetchingCriteria.Location?.ToCoordinates();
			SearchUpdateEvent?.Invoke(this, new SearchUpdateEventArgs(keywords, location, coordinates));
		}	
		
		/// <summary>
		/// If no criteria are passed in, it first tries the recent search and then the device
		/// location. Whatever it finds, including the caller's own object, gets the current
		/// settings mode written onto it. It returns null only when both fallbacks fail.
		/// </summary>
		private async Task<IJobSearchCriteria> CreateCurrentSearchCriteria(IJobSearchCriteria searchCriteria)
		{
			if (searchCriteria == null)
			{
				searchCriteria = await CreateSearchCriteriaFromRecentSearch();
			}

			if (searchCriteria == null)
			{
				searchCriteria = await CreateSearchCriteriaForLocation();
			}

			if (searchCriteria != null)
			{
				searchCriteria.SearchMode = _searchSettingsService.GetSearchMode();
			}


			return searchCriteria;
		}

		public async Task<bool> UpdateUserLocationIfRequired()
		{
			try
			{
				if(!await UsesCurrentLocation())
					return false;

				var userLocation = await _locationService.GetCurrentLocationAsync();
				if (await ShouldFetchWithLocation(userLocation))
				{
					// If no search has been run yet, the criteria carry only the location;
					// otherwise the current keywords are kept with the new position.
					var searchCriteria = _currentFetchingCriteria == null
											? new JobSearchCriteria(userLocation)
											: new JobSearchCriteria(_currentFetchingCriteria.Keywords, userLocation);
					// Passing false for cached clears the old results. The map update stays on by
					// default.
					await Fetch(searchCriteria, false);
					// True means a Fetch was run, even if that Fetch itself cancelled.
					return true;
				}
				return false;
			}
			catch (Exception e)
			{
				// Any failure in the location lookup or in the fetch ends up here and yields
				// false.
				HandleUnhandledServiceException(e);
				return false;
			}
		}

		public void ClearResults()
		{
			Result = null;
			SearchDataClearedEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Treats the first saved criteria as the most recent. If its mode matches the current
		/// mode, it is reused as is. Otherwise new criteria are built from its location, or from
		/// the device location when it has none. In Jobs mode these also take the keywords of the
		/// newest Jobs entry. For example, with [Offices at A, Jobs at B with "nurse"] in Jobs
		/// mode, the result is location A with "nurse".
		/// </summary>
		private async Task<IJobSearchCriteria> CreateSearchCriteriaFromRecentSearch()
		{
			var recentSearchCriterias = await _dataContext.JobsService.GetRecentJobSearchCriterias();
			var allCriteria = recentSearchCriterias.ToList();
			var recentCriteria = allCriteria.FirstOrDefault();
			if (recentCriteria == null)
				return null;
			if (IsRecentCriteriaForCurrentMode(recentCriteria))
				return recentCriteria;

			var locationCriteria = await CreateSearchCriteriaForLocation(recentCriteria.Location);
			if (_searchSettingsService.GetSearchMode() == SearchMode.Offices)
				return locationCriteria;

			var lastSearchForJobs = allCriteria.FirstOrDefault(x => x.SearchMode == SearchMode.Jobs);
			if (lastSearchForJobs != null)
				locationCriteria.Keywords = lastSearchForJobs.Keywords;


			return locationCriteria;
		}

		private bool IsRecentCriteriaForCurrentMode(IJobSearchCriteria currentSearchMode)
		{
			return currentSearchMode.SearchMode == _searchSettingsService.GetSearchMode();
		}

		private async Task<IJobSearchCriteria> CreateSearchCriteriaForLocation(Location location = null)
		{
			// An explicit location takes precedence; the device location is queried only when none
			// is given.
			var userLocation = location ?? await _locationService.GetCurrentLocationAsync();
			if (userLocation == null)
			{
				_logger.Debug("Creating search criteria from current location failed - there might be an issue with location service");
				return null;
			}

			return new JobSearchCriteria(userLocation);
		}

		/// <summary>
		/// Returns true only when there is a position, it is at least 0.5 km from _userCoordinates
		/// and from the settings coordinates, and the current location is in use.
		/// </summary>
		private async Task<bool> ShouldFetchWithLocation(Location userLocation)
		{
			if (userLocation == null)
				return false;

			var userCoordinates = userLocation.ToCoordinates();
			// A small move returns before _userCoordinates is updated, so later readings are still
			// measured from the old point. A series of 0.3 km steps therefore passes on the second
			// step.
			if (_userCoordinates != null && userCoordinates.GetDistance(_userCoordinates, DistanceUnit.Kilometers).Value < SignificantLocationChangeInKilometers)
				return false;

			// The position is stored even if a later check below returns false.
			_userCoordinates = userCoordinates;
			var userCoordinatesDistance = double.MaxValue;
			// When the settings have no coordinates, or the distance comes back null, the distance
			// stays at MaxValue and this check passes.
			if (_searchSettingsService.GetCoordinates() != null)
				userCoordinatesDistance = _userCoordinates.GetDistance(_searchSettingsService.GetCoordinates(), DistanceUnit.Kilometers)?.Value ?? double.MaxValue;
			if (userCoordinatesDistance < SignificantLocationChangeInKilometers)
				return false;

			var isCurrentLocationUsed = await UsesCurrentLocation();
			// The settings coordinates follow the device only while the current location is in
			// use.
			if (isCurrentLocationUsed)
				_searchSettingsService.SetCoordinates(_userCoordinates);
			return isCurrentLocationUsed;
		}

		private async Task<bool> UsesCurrentLocation()
		{
			return await _dataContext.JobsService.UsesCurrentLocationAsync();
		}

		/// <summary>
		/// Converts the filter radius to kilometres when the unit is miles, adds 20 percent and
		/// returns it in metres. For example, a 10 km radius becomes 12 km before the conversion to
		/// metres.
		/// </summary>
		private double GetDistanceInMeters()
		{
			var distance = _searchSettingsService.GetFilterRadius();
			var radiusUnits = _searchSettingsService.GetDistance();
			if (radiusUnits?.Unit == DistanceUnit.Miles)
				distance = UnitsHelper.MilesToKilometers(distance);
			return UnitsHelper.KilometersToMeters(distance * 1.2);
		}

		/// <summary>
		/// Keywords are always copied. Exactly one of address and coordinates is kept in settings,
		/// and the other is cleared.
		/// </summary>
		private void UpdateSearchSettings(IJobSearchCriteria currentFetchingCriteria)
		{
			_searchSettingsService.SetKeywords(currentFetchingCriteria.Keywords);

			// The coordinates are used when the location is the current location or has no address
			// text. A null location goes to the else branch, which clears both values.
			if ((currentFetchingCriteria.Location?.IsCurrentLocation ?? false) || (currentFetchingCriteria.Location?.Address.IsNullOrEmpty() ?? false))
			{
				_searchSettingsService.SetCoordinates(
					new Coordinates
					{
						Latitude = currentFetchingCriteria.Location.Latitude,
						Longitude = currentFetchingCriteria.Location.Longitude
					});
				_searchSettingsService.SetAddress(null);
			}
			else
			{
				_searchSettingsService.SetAddress(_currentFetchingCriteria.Location?.Address);
				_searchSettingsService.SetCoordinates(null);
			}

		}

		/// <summary>
		/// Measures from the centre of the last result in the current distance unit, tagged with
		/// the Search source. Result must not be null when this is called.
		/// </summary>
		public DistanceWithSource GetDistanceFromSearch(ICoordinates coordinates)
		{
			return coordinates.GetDistanceWithSource(Result.Coordinates, _searchSettingsService.GetCurrentDistanceUnit(), DistanceSource.Search);
		}
		
	
		/// <summary>
		/// An invalid refresh token is logged and published as RefreshTokenFailedMessage with the
		/// flag set to true. Every other exception is logged as a warning with its full text.
		/// </summary>
		private void HandleUnhandledServiceException(Exception exception)
		{
			if (exception is RefreshTokenInvalidException)
			{
				_logger.Warning("Failed to refresh token, logging out user");
				_messenger.Publish(new RefreshTokenFailedMessage(this, true));
			}
			else if (exception is OperationCanceledException)
			{
				_logger.Warning(exception.ToString());
			}
			else
			{
				_logger.Warning(exception.ToString());
			}
		}
	}
}
