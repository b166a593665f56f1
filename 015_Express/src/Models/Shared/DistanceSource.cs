/*
 * Where a distance came from: the search or the location.
 */
namespace Express.Models.Shared
{
    public enum DistanceSource
    {
        Search,
        Location
    }
}
