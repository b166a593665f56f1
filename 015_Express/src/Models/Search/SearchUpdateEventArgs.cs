/*
 * Read-only data passed with SearchUpdateEvent: the keywords joined into one string, an address
 * and coordinates. The address and coordinates are null when the criteria have no location.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.Models.Search
{
    public class SearchUpdateEventArgs : EventArgs
    {
        public string Keywords { get; }

        public string Location { get; }

        public ICoordinates Coordinates { get; }

        public SearchUpdateEventArgs(string keywords, string location, ICoordinates coordinates)
        {
            Keywords = keywords;
            Location = location;
            Coordinates = coordinates;
        }
    }
}
