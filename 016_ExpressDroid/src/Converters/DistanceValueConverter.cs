using System;
using System.Globalization;
using Express.Extensions;
using Express.MobileApi.Dto.Interfaces.Shared;
using MvvmCross.Converters;

namespace Express.Converters
{
    /// <summary>
    /// Shows a distance as its "away" text; no distance gives an empty text.
    /// </summary>
    public class DistanceValueConverter : MvxValueConverter<IDistance, string>
    {
        protected override string Convert(IDistance value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : value.GetAwayText();
        }
    }
}
