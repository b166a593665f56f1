/*
 * A coordinate that can carry a search response and a cluster size, with equality and ordering
 * defined on its latitude and longitude. Equals treats coordinates that match to six decimals as
 * the same point. CompareTo orders by latitude alone, and GetHashCode derives an integer from
 * coordinates scaled by 10000.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.ViewModels.Search;

namespace Express.MapUtilities
{
    public class ResponsePoint : Coordinates, IComparable
    {
        private const int _round = 6;

        public ResponsePoint(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public ResponsePoint(double latitude, double longitude, ISearchResponseViewModel response) : this(latitude, longitude)
        {
            Response = response;
        }

        public ResponsePoint(ICoordinates coordinates, ISearchResponseViewModel response) : this(coordinates.Latitude, coordinates.Longitude)
        {
            Response = response;
        }

        public ISearchResponseViewModel Response { get; set; }
        public int Size { get; set; }

        /// <summary>
        /// Sorts higher latitudes first, so latitude 10 against 5 returns -1. Equal latitudes
        /// return 0 whatever the longitudes, and an argument that is not a ResponsePoint fails at
        /// the cast.
        /// </summary>
        public int CompareTo(object o)
        {
            if (Equals(o))
            {
                return 0;
            }

            var other = (ResponsePoint)o;
            if (Latitude > other.Latitude)
            {
                return -1;
            }

            if (Latitude < other.Latitude)
            {
                return 1;
            }

            return 0;
        }

        public override int GetHashCode()
        {
            // Example: latitude 1.0 and longitude 2.0 give 10000 × 17 + 20000 × 37 = 910000, and
            // the int cast truncates toward zero.
            var latitude = Latitude * 10000d;
            var longitude = Longitude * 10000d;

            return (int)(latitude * 17d + longitude * 37d);
        }

        public override bool Equals(object o)
        {
            if (o == null)
            {
                return false;
            }

            var point = o as ResponsePoint;
            if (point == null)
            {
                return false;
            }

            // If both points have the same coordinates rounded to six decimals, we consider them equal
            var latitudeEqual = Math.Round(Latitude, _round) == Math.Round(point.Latitude, _round);
            var longitudeEqual = Math.Round(Longitude, _round) == Math.Round(point.Longitude, _round);

            return latitudeEqual && longitudeEqual;
        }
    }
}
