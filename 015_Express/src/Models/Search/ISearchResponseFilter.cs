/*
 * Holds FilterJobsParameters and filters job and office search results by radius.
 * GetFilterParameters returns the current parameters. CheckFilteringParameters returns a
 * FilterSearchChanges value for the given parameters, and UpdateFilteringParameters is a separate
 * call that takes the same type.
 */
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Office;
using Express.ViewModels.Search;
using System.Collections.Generic;

namespace Express.Models.Search
{
    public interface ISearchResponseFilter
    {
        FilterJobsParameters GetFilterParameters();
        SearchResponseFilter.FilterSearchChanges CheckFilteringParameters(FilterJobsParameters parameters);
        void UpdateFilteringParameters(FilterJobsParameters parameters);
        /// <summary>
        /// Each filter takes its own result type and returns a sequence of that kind of item.
        /// </summary>
        IEnumerable<IJobResponse> GetFilteredJobsByRadius(JobsSearchResult jobsSearchResult);
        IEnumerable<IOffice> GetFilteredOfficesByRadius(OfficesSearchResult officesSearchResult);
    }
}
