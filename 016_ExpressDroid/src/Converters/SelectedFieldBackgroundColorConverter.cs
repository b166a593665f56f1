/*
 * Picks a field background from a selection flag: false loads the white colour resource as a
 * drawable and true loads the header colour.
 */
using Android.App;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class SelectedFieldBackgroundColorConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            return !value ? Application.Context.GetDrawable(Resource.Color.white_color) : Application.Context.GetDrawable(Resource.Color.header_color);
        }
    }
}
