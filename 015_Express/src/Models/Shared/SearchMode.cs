/*
 * Whether searches target jobs or offices; Jobs is the zero default.
 */
namespace Express.Models.Shared
{
    public enum SearchMode
    {
        Jobs,
        Offices
    }
}
