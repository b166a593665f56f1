/*
 * Chooses the search mode button icon: Jobs mode shows the person icon and any other mode shows
 * the purple business icon, loaded from the application context on each call.
 */
using Android.App;
using Android.Graphics.Drawables;
using Express.Models.Shared;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class SearchModeImageButtonDrawableValueConverter : MvxValueConverter<SearchMode, Drawable>
    {
        protected override Drawable Convert(SearchMode searchMode, Type targetType, object parameter, CultureInfo culture)
        {
            return searchMode == SearchMode.Jobs ? Application.Context.GetDrawable(Resource.Drawable.ic_person) :
                Application.Context.GetDrawable(Resource.Drawable.ic_business_purple);
        }
    }
}
