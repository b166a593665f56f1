/*
 * A selectable search result exposing coordinates, a distance with its source, a score and a
 * title.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.Models.Shared;

namespace Express.ViewModels.Search
{
    public interface ISearchResponseViewModel
    {
        bool Selected { get; set; }
        ICoordinates Coordinates { get; }
        DistanceWithSource Distance { get; }
        double Score { get; }
        string Title { get; }
    }
}
