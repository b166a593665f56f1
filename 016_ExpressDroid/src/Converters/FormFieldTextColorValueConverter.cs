/*
 * Picks a form field text colour from a bool: false uses the optional-text colour and true the
 * green colour, both read as packed ARGB ints from resources and wrapped as System.Drawing.Color.
 */
using Android.App;
using MvvmCross.Converters;
using System;
using System.Drawing;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class FormFieldTextColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? Color.FromArgb(Application.Context.GetColor(Resource.Color.optional_text_color)) : Color.FromArgb(Application.Context.GetColor(Resource.Color.green_color));
        }
    }
}
