/*
 * A get-only latitude and longitude point held as two doubles.
 */
namespace Express.MobileApi.Dto.Interfaces.Shared
{
    public interface ICoordinates
    {
        double Latitude { get; }
        double Longitude { get; }
    }
}
