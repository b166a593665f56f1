/*
 * Formats distance values for display by pairing the number with a localized unit name from the
 * General resources. When the value is not a recognized distance type, it falls back to the
 * NotAvailable text. GetAwayText also picks a localized template according to where the distance
 * was measured from.
 */
using Express.Models.Shared;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.MobileApi.Dto.Parameters.Shared.Enums;
using static Express.Resources.General;

namespace Express.Extensions
{
    public static class IDistanceExtensions
    {
        /// <summary>
        /// Only Distance instances are formatted, as "value unit"; a null value or any other
        /// implementation returns NotAvailable.
        /// </summary>
        public static string GetDistanceAndUnitText(this IDistance value)
        {
            if (value is Distance distance)
            {
                var unit = ProvideUnit(value);

                return $"{distance.Value} {unit}";
            }

            return NotAvailable;
        }

        /// <summary>
        /// Returns an empty string for a null value or for a unit other than miles or kilometres,
        /// so callers' output then holds just the number and a space.
        /// </summary>
        private static string ProvideUnit(IDistance value)
        {
            var unit = string.Empty;

            if (value == null)
                return unit;

            switch (value.Unit)
            {
                case DistanceUnit.Miles:
                    unit = DistanceUnitMiles;
                    break;

                case DistanceUnit.Kilometers:
                    unit = DistanceUnitKilometers;
                    break;
            }

            return unit;
        }

        /// <summary>
        /// Type patterns are tried in order, so an object matching DistanceWithSource gets the
        /// source-specific template filled with the value and unit. An unknown source leaves the
        /// template empty, and the result is an empty string. Null matches no pattern and gives
        /// NotAvailable.
        /// </summary>
        public static string GetAwayText(this IDistance value)
        {
            var unit = ProvideUnit(value);
            switch (value)
            {
                case DistanceWithSource d:
                    var text = string.Empty;

                    switch (d.DistanceSource)
                    {
                        case DistanceSource.Location:
                            text = DistanceUnitsAwayFromMyLocation;
                            break;

                        case DistanceSource.Search:
                            text = DistanceUnitsAwayFromSearch;
                            break;
                    }

                    return string.Format(text, d.Value, unit);

                case Distance d:
                    return $"{d.Value} {unit}";
            }

            return NotAvailable;
        }
    }
}
