/*
 * Orders office and job view models by the chosen sort. A null input returns an empty list, and
 * Unspecified falls back to the per-mode default from settings. Each sort has a second key that
 * breaks ties, so equal primary values still come out in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Express.Interfaces;
using Express.Messages;
using Express.ViewModels.Search;

namespace Express.Models.Search
{
	public class SearchResponseSorter : ISearchResponseSorter
	{
		
		private readonly ISearchSettingsService _searchSettingsService;
		
		public SearchResponseSorter(ISearchSettingsService searchSettingsService)
		{
			_searchSettingsService = searchSettingsService;
		}
		
		public IEnumerable<OfficeResponseViewModel> Sort(IEnumerable<OfficeResponseViewModel> offices, RefineMessage.SortingBy sortingType)
		{
			if (offices == null)
				return new List<OfficeResponseViewModel>();
			if (sortingType == RefineMessage.SortingBy.Unspecified)
				sortingType = _searchSettingsService.GetDefaultOfficeSortingType();

			switch (sortingType)
			{
				case RefineMessage.SortingBy.Distance:
					// Offices at the same distance are ordered by title.
					return offices.OrderBy(j => j.Distance.Value).ThenBy(j => j.Title);
				case RefineMessage.SortingBy.Title:
					return offices.OrderBy(j => j.Title).ThenBy(j => j.Distance.Value);
				case RefineMessage.SortingBy.Relevance:
					// Offices have no relevance score, so this choice throws.
					throw new ArgumentException("You cannot sort offices by relevance.");
				default:
					// Any other value, including a default from settings that is still
					// Unspecified, throws.
					throw new ArgumentException();
			}
		}
		
		public IEnumerable<JobResponseViewModel> Sort(IEnumerable<JobResponseViewModel> jobs, RefineMessage.SortingBy sortingType)
		{
			if (jobs == null)
				return new List<JobResponseViewModel>();
			if (sortingType == RefineMessage.SortingBy.Unspecified)
				sortingType = _searchSettingsService.GetDefaultJobSortingType();

			switch (sortingType)
			{
				case RefineMessage.SortingBy.Distance:
					return jobs.OrderBy(j => j.Distance.Value).ThenBy(j => j.JobResponseId);
				case RefineMessage.SortingBy.Title:
					return jobs.OrderBy(j => j.Title).ThenBy(j => j.JobResponseId);
				case RefineMessage.SortingBy.Relevance:
					// Highest score first; equal scores are ordered by ascending id.
					return jobs.OrderByDescending(j => j.Score).ThenBy(j => j.JobResponseId);
				default:
					throw new ArgumentException();
			}
		}
	}
}
