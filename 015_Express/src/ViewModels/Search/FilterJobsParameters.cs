/*
 * Holds the settings handed to the job filter screen: view type, refine, search and sorting modes,
 * the current search radius with its bounds, and a relevance flag; the two request codes are
 * strings equal to their own field names.
 */
using static Express.Messages.RefineMessage;
using Express.Models.Shared;
namespace Express.ViewModels.Search
{
    public class FilterJobsParameters
    {
        public static readonly string SearchFilterJobsRequestCode = nameof(SearchFilterJobsRequestCode);
        public static readonly string TrackFilterJobsRequestCode = nameof(TrackFilterJobsRequestCode);

        public JobSearchViewType ViewType { get; set; }
        public RefineMode RefineMode { get; set; }
        public SearchMode SearchMode { get; set; }
        public SortingBy SortingType { get; set; }
        /// <summary>
        /// Nothing here keeps Min, Current and Max radius in order; callers must supply consistent
        /// values.
        /// </summary>
        public float CurrentSearchRadius { get; set; }
        public float MaxSearchRadius { get;set; }
        public float MinSearchRadius { get; set; }
        public bool RelevanceEnabled { get; set; }
    }
}
