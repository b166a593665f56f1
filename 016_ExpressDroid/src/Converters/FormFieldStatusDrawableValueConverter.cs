/*
 * Chooses a form field status drawable from a bool: false gives the right-side status image and
 * true the left-side one, each loaded from the application context on every call.
 */
using Android.App;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class FormFieldStatusDrawableValueConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return !value ? Application.Context.GetDrawable(Resource.Drawable.form_field_status_right) : Application.Context.GetDrawable(Resource.Drawable.form_field_status_left);
        }
    }
}
