/*
 * Which job search screen is in use: search, track or apply.
 */
namespace Express.ViewModels.Search
{
    public enum JobSearchViewType
    {
        Search,
        Track,
        Apply
    }
}
