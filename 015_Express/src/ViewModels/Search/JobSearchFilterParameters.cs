/*
 * Carries the search mode, location title and resolved address for the job search filter, together
 * with a static request code string.
 */
using Express.Models.Shared;

namespace Express.ViewModels.Search
{
    public class JobSearchFilterParameters
    {
        public static readonly string RequestCode = "JobSearchFilterRequestCode";

        public SearchMode SearchMode { get; set; }

        public string LocationTitle { get; set; }

        public string ResolvedAddress { get; set; }
    }
}
