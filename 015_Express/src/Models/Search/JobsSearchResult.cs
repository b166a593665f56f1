/*
 * Wraps an IFindJobsResponse as an ISearchResult. Coordinates and Address read through to the
 * response and are null when there is none. Only the constructor can set Response, and HasResponse
 * reports whether it did.
 */
using Express.MobileApi.Dto.Interfaces.Jobs;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.Models.Search
{
    public class JobsSearchResult : ISearchResult
    {
        public JobsSearchResult()
        { }

        public JobsSearchResult(IFindJobsResponse response)
        {
            Response = response;
        }

        public ICoordinates Coordinates => Response?.Coordinates;

        public string Address => Response?.Address;

        public IFindJobsResponse Response { get; private set; }

        public bool HasResponse => Response != null;
    }
}
