/*
 * Refine screen modes with explicit values: radius sort, sort and selecting.
 */
namespace Express.ViewModels.Search
{
    public enum RefineMode
    {
        RadiusSort = 0,
        Sort = 1,
        Selecting = 2,
    }
}
