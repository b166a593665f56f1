/*
 * Wraps an IFindOfficeResponse as an ISearchResult. Coordinates and Address come from that
 * response and yield null without one. The parameterless constructor leaves Response null, so
 * HasResponse is then false.
 */
using Express.MobileApi.Dto.Interfaces.Office;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.Models.Search
{
    public class OfficesSearchResult : ISearchResult
    {
        public OfficesSearchResult()
        { }

        public OfficesSearchResult(IFindOfficeResponse response)
        {
            Response = response;
        }

        public ICoordinates Coordinates => Response?.Coordinates;

        public string Address => Response?.Address;

        public IFindOfficeResponse Response { get; private set; }

        public bool HasResponse => Response != null;
    }
}
