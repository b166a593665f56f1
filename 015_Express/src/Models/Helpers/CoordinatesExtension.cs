/*
 * Computes great-circle distances between coordinates with the spherical law of cosines. The base
 * result is in miles and is converted to kilometres when that unit is requested. GetDistance
 * rounds the result to one decimal, and GetDistanceWithSource builds on it to also record a
 * source. AreEqual compares two coordinates exactly.
 */
using System;
using Express.Helpers;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using Express.Models.Shared;

namespace Express.Models.Helpers
{
    public static class CoordinatesExtension
    {
        public const float FloatZeroTolerance = 0.001f;

        /// <summary>
        /// Returns null if either point is null. Despite its name, distanceInMiles holds the value
        /// in the requested unit; Math.Round uses banker's rounding at exact midpoints, so 12.35
        /// becomes 12.4 and 12.25 becomes 12.2.
        /// </summary>
        public static IDistance GetDistance(this ICoordinates from, ICoordinates to, DistanceUnit unit)
        {
            if (from == null || to == null)
            {
                return null;
            }

            double distanceInMiles = unit == DistanceUnit.Kilometers
                ? CalculateDistanceInKilometres(from, to)
                : CalculateDistanceInMiles(from, to);

            return new Distance
            {
                Unit = unit,
                Value = Math.Round(distanceInMiles, 1)
            };
        }

        /// <summary>
        /// Delegates to GetDistance, so a null from or to yields null here too.
        /// </summary>
        public static DistanceWithSource GetDistanceWithSource(this ICoordinates from, ICoordinates to, DistanceUnit unit, DistanceSource source)
        {
            var distance = from.GetDistance(to, unit);

            if (distance == null)
            {
                return null;
            }

            return new DistanceWithSource
            {
                Unit = distance.Unit,
                Value = distance.Value,
                DistanceSource = source
            };
        }

        /// <summary>
        /// Converts the miles result, so both units share one formula.
        /// </summary>
        public static double CalculateDistanceInKilometres(ICoordinates baseCoordinates, ICoordinates targetCoordinates)
        {
            var distanceInMiles = CalculateDistanceInMiles(baseCoordinates, targetCoordinates);

            return UnitsHelper.MilesToKilometers(distanceInMiles);
        }

        /// <summary>
        /// Converts degrees to radians and takes the arc cosine of sin φ1·sin φ2 + cos φ1·cos
        /// φ2·cos Δλ. The argument is clamped to [-1, 1] because rounding can push it just past 1
        /// for identical points, which would make Acos return NaN. A null point is treated as 0,0.
        /// </summary>
        static double CalculateDistanceInMiles(ICoordinates baseCoordinates, ICoordinates targetCoordinates)
        {
            double baseLat = Math.PI * (baseCoordinates?.Latitude ?? 0D) / 180D;
            double targetLat = Math.PI * (targetCoordinates?.Latitude ?? 0D) / 180D;
            double theta =
                (baseCoordinates?.Longitude ?? 0D) -
                (targetCoordinates?.Longitude ?? 0D);
            double radtheta = Math.PI * theta / 180D;

            double dist =
                Math.Acos(Math.Min(1D, Math.Max(-1D, Math.Sin(baseLat) * Math.Sin(targetLat) + Math.Cos(baseLat) * Math.Cos(targetLat) *
                    Math.Cos(radtheta))));

            // Turns the arc back into degrees, then multiplies by 60 nautical miles per degree and
            // 1.1515 statute miles per nautical mile; for example, one degree of latitude gives 1
            // × 60 × 1.1515 = 69.09 miles.
            dist = dist * 180D / Math.PI;
            dist = dist * 60D * 1.1515D;

            return dist;
        }

        /// <summary>
        /// Only c2 is checked for null. Comparing against double.Epsilon, the smallest positive
        /// double, amounts to exact equality of both latitude and longitude.
        /// </summary>
        public static bool AreEqual(this ICoordinates c1, ICoordinates c2)
        {
            if (c2 == null)
            {
                return false;
            }

            var sameLatitude = Math.Abs(c1.Latitude - c2.Latitude) < double.Epsilon;
            var sameLongitude = Math.Abs(c1.Longitude - c2.Longitude) < double.Epsilon;
            return sameLatitude && sameLongitude;
        }
    }
}
