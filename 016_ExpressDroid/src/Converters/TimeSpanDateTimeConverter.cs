/*
 * Binds a DateTime as its time of day and back, keeping the day from the last Convert call.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace Express.Droid.Converters
{
    public sealed class TimeSpanDateTimeConverter : MvxValueConverter<DateTime, TimeSpan>
    {
        private DateTime inputDateTime;

        protected override TimeSpan Convert(DateTime value, Type targetType, object parameter, CultureInfo culture)
        {
            inputDateTime = value;
            return value.TimeOfDay;
        }

        protected override DateTime ConvertBack(TimeSpan value, Type targetType, object parameter, CultureInfo culture)
        {
            // Rebuilds midnight of the remembered day and adds the span; before any Convert call,
            // the day is DateTime's default.
            return new DateTime(inputDateTime.Year, inputDateTime.Month, inputDateTime.Day, 0, 0, 0) + value;
        }
    }
}
