/*
 * Keeps in-memory search state for the lifetime of the instance: radius, sorting, search mode,
 * keywords, coordinates and address. It builds office and job search parameters from that state.
 * Only the distance unit comes from ISettingsService, so the radius limits and the default radius
 * follow the current user's unit. The unit is read again on each call. Every other value lives in
 * fields and is lost when the instance is recreated.
 */
using System.Collections.Generic;
using Express.Helpers;
using Express.Interfaces;
using Express.Messages;
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Jobs;
using Express.MobileApi.Dto.Parameters.Offices;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Distance = Express.MobileApi.Dto.Parameters.Shared.Distance;

namespace Express.Services
{
    public class SearchSettingsService : ISearchSettingsService
    {
        public SearchSettingsService(ISettingsService settingsService)
        {
            _settingsService = settingsService;
        }

        private readonly ISettingsService _settingsService;
        /// <summary>
        /// Stays null until SetFilterRadius is called, so GetFilterRadius falls back to the
        /// unit-dependent default.
        /// </summary>
        private float? _filterRadius;
        private const RefineMessage.SortingBy DefaultOfficeSortingType = RefineMessage.SortingBy.Distance;
        /// <summary>
        /// Holds the enum's default value until SetSortingType is called.
        /// </summary>
        private RefineMessage.SortingBy _sortingType;
        private RefineMessage.SortingBy _defaultJobSortingType = RefineMessage.SortingBy.Distance;
        private string _address;
        private IEnumerable<IKeyword> _keywords = new List<IKeyword>();
        /// <summary>
        /// Starts at DefaultCoordinates until SetCoordinates replaces it.
        /// </summary>
        private ICoordinates _coordinates = DefaultCoordinates;

        /// <summary>
        /// Fixed at 250 miles whatever the user's unit or filter radius is. No setter changes it,
        /// and GetDistance and both parameter builders hand out this same instance.
        /// </summary>
        private readonly Distance _distance = new Distance
        {
            Unit = DistanceUnit.Miles,
            Value = 250
        };

        public DistanceUnit GetCurrentDistanceUnit() => _settingsService.GetDistanceUnitForUser();

        /// <summary>
        /// Both branches return 5, so the minimum is 5 in either unit.
        /// </summary>
        public float GetMinRadius()
        {
            if (GetCurrentDistanceUnit() == DistanceUnit.Miles)
                return 5;

            return 5;
        }

        public float GetMaxRadius() => MaximumFilterRadius;

        /// <summary>
        /// For example, 250 when the user's unit is miles and 300 for any other unit.
        /// </summary>
        private float MaximumFilterRadius
        {
            get
            {
                if (GetCurrentDistanceUnit() == DistanceUnit.Miles)
                    return 250;

                return 300;
            }
        }

        /// <summary>
        /// For example, 50 when the user's unit is miles and 80 for any other unit.
        /// </summary>
        private float DefaultFilterRadius
        {
            get
            {
                if (GetCurrentDistanceUnit() == DistanceUnit.Miles)
                    return 50;

                return 80;
            }
        }

        private static Coordinates DefaultCoordinates => CoordinatesHelper.Coordinates(35.5051016, -97.6944157);

        /// <summary>
        /// Example: with nothing set and a non-miles unit this returns 80, and after
        /// SetFilterRadius(20) it returns 20 in any unit. Values are not clamped to the min or max.
        /// </summary>
        public float GetFilterRadius() => _filterRadius ?? DefaultFilterRadius;

        public void SetFilterRadius(float value) => _filterRadius = value;

        public RefineMessage.SortingBy GetSortingType() => _sortingType;

        public void SetSortingType(RefineMessage.SortingBy value) => _sortingType = value;

        public RefineMessage.SortingBy GetDefaultJobSortingType() => _defaultJobSortingType;

        public void SetDefaultJobSortingType(RefineMessage.SortingBy value) => _defaultJobSortingType = value;

        public RefineMessage.SortingBy GetDefaultOfficeSortingType() => DefaultOfficeSortingType;

        private SearchMode SearchMode { get; set; }

        public SearchMode GetSearchMode() => SearchMode;

        public void SetSearchMode(SearchMode value) => SearchMode = value;

        public IEnumerable<IKeyword> GetKeywords() => _keywords;

        public void SetKeywords(IEnumerable<IKeyword> value) => _keywords = value;

        public ICoordinates GetCoordinates() => _coordinates;

        public void SetCoordinates(ICoordinates value) => _coordinates = value;

        public void SetAddress(string value) => _address = value;

        public Distance GetDistance() => _distance;

        /// <summary>
        /// The cast requires the stored coordinates to be a Coordinates instance; any other
        /// ICoordinates passed to SetCoordinates makes this throw InvalidCastException.
        /// </summary>
        public OfficeSearchParams GetOfficeSearchParams()
        {
            return new OfficeSearchParams
            {
                Coordinates = (Coordinates)_coordinates,
                Address = _address,
                Distance = _distance
            };
        }

        /// <summary>
        /// Builds the same fields as the office parameters, plus the stored keywords.
        /// </summary>
        public JobsSearchParams GetJobSearchParams()
        {
            return new JobsSearchParams
            {
                Coordinates = (Coordinates)_coordinates,
                Address = _address,
                Distance = _distance,
                Keywords = _keywords
            };
        }
    }
}
