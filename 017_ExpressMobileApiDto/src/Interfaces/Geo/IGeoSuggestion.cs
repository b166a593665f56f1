/*
 * Read-only suggestion: display description plus the place id it refers to.
 */
namespace Express.MobileApi.Dto.Interfaces.Geo
{
    public interface IGeoSuggestion
    {
        string Description { get; }
        string PlaceId { get; }
    }
}
