/*
 * Chooses a spinner background from a bool: false gives the plain spinner item and true the
 * selected variant, each loaded from the application context on every call.
 */
using Android.App;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class FormFieldStatusDrawableSpinnerValueConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? Application.Context.GetDrawable(Resource.Drawable.spinner_item) : Application.Context.GetDrawable(Resource.Drawable.spinner_item_selected);
        }
    }
}
