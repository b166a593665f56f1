/*
 * Builds coordinate values, including a marker pair meaning no coordinates, and checks whether a
 * pair lies in the geographic range.
 */
using Express.Models;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;

namespace Express.Helpers
{
    public static class CoordinatesHelper
    {
        public static Coordinates Coordinates(double latitude, double longitude)
        {
            return new Coordinates { Latitude = latitude, Longitude = longitude };
        }

        public static ICoordinates NoCoordinates()
        {
            return new Coordinates { Latitude = Location.CoordinateNoValue, Longitude = Location.CoordinateNoValue };
        }
        /// <summary>
        /// Both bounds are inclusive, so (90, 180) passes and (90.1, 0) fails. A null argument
        /// fails the property patterns and returns false, and so does NaN, because every comparison
        /// with NaN is false.
        /// </summary>
        public static bool CoordinatesWithinMaxAndMinRange(this ICoordinates coordinates)
        {
            var latRangeIsvalid = coordinates is { Latitude: >= -90 } && coordinates is { Latitude: <= 90 };
            var lonRangeIsvalid = coordinates is { Longitude: >= -180 } && coordinates is { Longitude: <= 180 };
            return latRangeIsvalid && lonRangeIsvalid;
        }
    }
}
