/*
 * Shows the bound suggestion icon only when its image kind is SearchLocation; every other kind
 * hides it with Gone, so it takes no space.
 */
using System;
using System.Globalization;
using Android.Views;
using Express.ViewModels;
using MvvmCross.Converters;

namespace Express.Droid.Converters.JobSearchFilterIconConverters
{
    public class SearchLocationVisibilityConverter : MvxValueConverter<SuggestionImage, ViewStates>
    {
        protected override ViewStates Convert(SuggestionImage value, Type targetType, object parameter,
            CultureInfo culture) =>
            value == SuggestionImage.SearchLocation ? ViewStates.Visible : ViewStates.Gone;
    }
}
