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
        Minimized,
        OfficeMinimized,
        Conroll,
        OffictConroll
    }
}
