/*
 * Resolved place from a geo lookup: address text, latitude, longitude and place id.
 */
using Express.MobileApi.Dto.Interfaces.Geo;

namespace Express.Models.Suggestions
{
    public class GeoLocation : IGeoLocation
    {
        public string Address { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string PlaceId { get; set; }
    }
}
