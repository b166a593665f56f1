namespace Express.Models.Search
{
    /// <summary>
    /// Map or list view, showing either all results or only focused ones.
    /// </summary>
    public enum MapState
    {
        MapAllSearchResults,
        MapFocusedSearchResults,
        ListAllSearchResults,
        ListFocusedSearchResults,
        // the names the search table and the Android listings use for the same states
        Minimized = MapAllSearchResults,
        OfficeMinimized = MapFocusedSearchResults,
        Conroll = ListAllSearchResults,
        OffictConroll = ListFocusedSearchResults
    }
}
