/*
 * Which job search filter applies: none, keywords or location.
 */
namespace Express.ViewModels.Search
{
    public enum JobSearchFilterOption
    {
        None,
        Keywords,
        Location,
    }
}
