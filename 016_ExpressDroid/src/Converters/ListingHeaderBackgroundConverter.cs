/*
 * Picks a header background from a bool: false loads the jobDetails colour resource as a drawable,
 * and true loads the pending summary header drawable.
 */
using Android.App;
using Android.Graphics.Drawables;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class ListingHeaderBackgroundConverter : MvxValueConverter<bool, Drawable>
    {
        protected override Drawable Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            return !value ? Application.Context.GetDrawable(Resource.Color.jobDetails) : Application.Context.GetDrawable(Resource.Drawable.pending_summary_hearder);
        }
    }
}
