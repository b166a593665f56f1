/*
 * Stored place with an address, optional coordinates and a current-location flag. Missing
 * coordinates are marked by the sentinel CoordinateNoValue (double.MaxValue), which HasCoordinates
 * tests and Equals relies on.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using SQLite;

namespace Express.Models
{
    public class Location
    {
        public static readonly double CoordinateNoValue = double.MaxValue;

        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string PlaceId { get; set; }

        [NotNull]
        public DateTime Timestamp { get; set; }

        public string Address { get; set; }
        public double Latitude { get; set; } = CoordinateNoValue;
        public double Longitude { get; set; } = CoordinateNoValue;
        public bool IsCurrentLocation { get; set; }

        public override string ToString()
        {
            return Address;
        }

        /// <summary>
        /// Both addresses must be non-null and match exactly. If both sides have coordinates,
        /// identical latitude and longitude are also enough, so addresses "A" and "B" at the same
        /// point compare equal. Otherwise only the address counts.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is Location location))
            {
                return false;
            }
            
            var addressEquals = Address != null && location.Address != null && Address.Equals(location.Address);

            if (!HasCoordinates() || !location.HasCoordinates())
            {
                return addressEquals;
            }

            var coordinatesEquals = Latitude.Equals(location.Latitude) && Longitude.Equals(location.Longitude);
            
            return addressEquals || coordinatesEquals;
        }

        public ICoordinates ToCoordinates()
        {
            return new Coordinates
            {
                Longitude = Longitude,
                Latitude = Latitude
            };
        }

        /// <summary>
        /// A real value such as 40.7 gives MaxValue - 40.7, which rounds to MaxValue and passes the
        /// Epsilon test. Only the sentinel gives 0.
        /// </summary>
        public bool HasCoordinates()
        {
            bool latitudeHasValue = Math.Abs(Latitude - CoordinateNoValue) >= double.Epsilon;
            bool longitudeHasValue = Math.Abs(Longitude - CoordinateNoValue) >= double.Epsilon;

            return latitudeHasValue && longitudeHasValue;
        }
    }
}
