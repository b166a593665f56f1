/*
 * Chooses a button background from validity, button_background when true and
 * button_background_notvalid when false, loaded through the application context.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics.Drawables;

namespace Express.Droid.Converters
{
    public class ValidationBackgroundValueConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            var isValid = value;
            var backgroundResource = isValid ? Resource.Drawable.button_background : Resource.Drawable.button_background_notvalid;
            return global::Android.App.Application.Context.GetDrawable(backgroundResource);
        }
    }
}
