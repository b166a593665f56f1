/*
 * Gives the text color for validity: the button_background color when true and
 * invalid_field_text_color when false.
 */
using MvvmCross.Converters;
using System;
using System.Drawing;
using System.Globalization;
using Color = System.Drawing.Color;

namespace Express.Droid.Converters
{
    public class ValidationTextColorValueConverter : MvxValueConverter<bool, Color>
    {
        protected override Color Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            var isValid = value;
            var validationTextColor = isValid ? Resource.Color.button_background : Resource.Color.invalid_field_text_color;
            // GetColor returns a packed ARGB int, which FromArgb turns into a
            // System.Drawing.Color.
            return Color.FromArgb(global::Android.App.Application.Context.GetColor(validationTextColor));
        }
    }
}
