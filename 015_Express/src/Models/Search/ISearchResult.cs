/*
 * Minimal search result: coordinates, address and whether a response exists.
 */
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.Models.Search
{
    public interface ISearchResult
    {
        ICoordinates Coordinates { get; }
        string Address { get; }
        bool HasResponse { get; }
    }
}
