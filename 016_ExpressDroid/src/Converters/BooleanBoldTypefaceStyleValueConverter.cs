/*
 * Maps a bool to a typeface style: true gives bold text and false gives normal weight, for a style
 * binding such as TextStyleTextViewBinding, which takes a TypefaceStyle.
 */
using Android.Graphics;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class BooleanBoldTypefaceStyleValueConverter : MvxValueConverter<bool, TypefaceStyle>
    {
        protected override TypefaceStyle Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? TypefaceStyle.Bold : TypefaceStyle.Normal;
        }
    }
}
