/*
 * Read-only resolved place: address text, latitude, longitude and place id.
 */
namespace Express.MobileApi.Dto.Interfaces.Geo
{
    public interface IGeoLocation
    {
        string Address { get; }
        double Latitude { get; }
        double Longitude { get; }
        string PlaceId { get; }
    }
}
