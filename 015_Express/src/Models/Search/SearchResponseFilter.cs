/*
 * Connects the search settings with the filter screen. GetFilterParameters copies the settings
 * into FilterJobsParameters. CheckFilteringParameters compares edited parameters with the settings
 * and reports what differs. UpdateFilteringParameters writes them back, so the check has to run
 * before the update, or every flag reads false. The two radius methods keep only the results that
 * lie within the current filter radius of the result's centre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Extensions;
using Express.Interfaces;
using Express.Messages;
using Express.Models.Helpers;
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Models.Shared;
using Express.ViewModels.Search;

namespace Express.Models.Search
{
	public class SearchResponseFilter : ISearchResponseFilter
	{
		private readonly ISearchSettingsService _searchSettingsService;

		public SearchResponseFilter(ISearchSettingsService searchSettingsService)
		{
			_searchSettingsService = searchSettingsService;
		}

		public FilterJobsParameters GetFilterParameters()
		{
			var searchSortingType = _searchSettingsService.GetSortingType();
			// Each mode has its own default sort. That default is used only when the saved sort is
			// Unspecified.
			var defaultSortingType = _searchSettingsService.GetSearchMode() == SearchMode.Jobs
														? _searchSettingsService.GetDefaultJobSortingType()
														: _searchSettingsService.GetDefaultOfficeSortingType();
			return new FilterJobsParameters
			{
				MaxSearchRadius = _searchSettingsService.GetMaxRadius(),
				MinSearchRadius = _searchSettingsService.GetMinRadius(),
				SortingType = searchSortingType == RefineMessage.SortingBy.Unspecified ? defaultSortingType : searchSortingType,
				ViewType = JobSearchViewType.Search,
				CurrentSearchRadius = _searchSettingsService.GetFilterRadius(),
				SearchMode = _searchSettingsService.GetSearchMode(),
				RelevanceEnabled = _searchSettingsService.GetKeywords().Any()
			};
		}

		public FilterSearchChanges CheckFilteringParameters(FilterJobsParameters parameters)
		{
			return new FilterSearchChanges
			{
				IsSortingTypeChanged = !(_searchSettingsService.GetSortingType() == parameters.SortingType),
				IsSearchModeChanged = !(_searchSettingsService.GetSearchMode() == parameters.SearchMode),
				IsRadiusChanged = Math.Abs(parameters.CurrentSearchRadius - _searchSettingsService.GetFilterRadius()) > float.Epsilon
			};
		}
		
		public void UpdateFilteringParameters(FilterJobsParameters parameters)
		{
			_searchSettingsService.SetSortingType(parameters.SortingType);
			_searchSettingsService.SetSearchMode(parameters.SearchMode);
			_searchSettingsService.SetFilterRadius(parameters.CurrentSearchRadius);
		}

		public IEnumerable<IJobResponse> GetFilteredJobsByRadius(JobsSearchResult jobsSearchResult)
		{
			// Distances are measured from the result's centre in the current unit. The limit is
			// inclusive, so with a radius of 10 a job exactly 10 away is kept.
			return jobsSearchResult.Response.Jobs.Where(j => j.Coordinates.GetDistance(jobsSearchResult.Coordinates, _searchSettingsService.GetCurrentDistanceUnit()).Value <= _searchSettingsService.GetFilterRadius());
		}

		public IEnumerable<IOffice> GetFilteredOfficesByRadius(OfficesSearchResult officesSearchResult)
		{
			// Offices without coordinates are dropped before any distance is measured.
			return officesSearchResult.Response.Offices.Where(o => o.Coordinates != null && o.Coordinates.GetDistance(officesSearchResult.Coordinates, _searchSettingsService.GetCurrentDistanceUnit()).Value <= _searchSettingsService.GetFilterRadius());
		}
		
		/// <summary>
		/// Records which filter settings differ; AnyChanges is true when at least one of the three
		/// flags is set.
		/// </summary>
		public class FilterSearchChanges
		{
			public bool IsRadiusChanged { get; set; }
			public bool IsSortingTypeChanged { get; set; }
			public bool IsSearchModeChanged { get; set; }
			public bool AnyChanges => IsRadiusChanged || IsSortingTypeChanged || IsSearchModeChanged;
			
		}
	}
}
