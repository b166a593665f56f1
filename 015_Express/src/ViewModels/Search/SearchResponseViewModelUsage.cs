/*
 * Whether a search result view model serves search or the track view.
 */
namespace Express.ViewModels.Search
{
    public enum SearchResponseViewModelUsage
    {
        ForSearch = 0,
        ForTrackView = 1
    }
}
