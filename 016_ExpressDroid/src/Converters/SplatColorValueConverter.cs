/*
 * Converts a Splat colour to System.Drawing.Color by packing it into one ARGB int and unpacking
 * that int again, so alpha and all channels carry over.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Splat;

namespace Express.Droid.Converters
{
    internal class SplatColorValueConverter : MvxValueConverter<SplatColor, System.Drawing.Color>
    {
        protected override System.Drawing.Color Convert(SplatColor value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Drawing.Color.FromArgb(value.ToArgb());
        }
    }
}
