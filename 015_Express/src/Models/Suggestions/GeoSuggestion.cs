/*
 * Place suggestion: a display description and its place id.
 */
using Express.MobileApi.Dto.Interfaces.Geo;

namespace Express.Models.Suggestions
{
    public class GeoSuggestion : IGeoSuggestion
    {
        public string Description { get; set; }
        public string PlaceId { get; set; }
    }
}
