/*
 * Image kind for a search suggestion: current location, search location, keyword or recent.
 */
namespace Express.ViewModels
{
    public enum SuggestionImage
    {
        CurrentLocation,
        SearchLocation,
        Keyword,
        Recent
    }
}
