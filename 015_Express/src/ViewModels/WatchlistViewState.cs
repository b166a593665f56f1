/*
 * Watchlist tab shown: saved or applied jobs, or saved or applied offices.
 */
namespace Express.ViewModels
{
    public enum WatchlistViewState
    {
        SavedJobs,
        AppliedJobs,
        SavedOffices,
        AppliedOffices
    }
}
