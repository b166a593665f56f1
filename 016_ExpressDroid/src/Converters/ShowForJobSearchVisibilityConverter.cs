/*
 * Shows a view for only one search mode, and the parameter chooses which mode that is.
 */
using Android.Views;
using Express.Models.Shared;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class ShowForJobSearchVisibilityConverter : MvxValueConverter<SearchMode, ViewStates>
    {
        protected override ViewStates Convert(SearchMode value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            // With no parameter, only Offices mode is Visible; any non-null parameter makes Jobs
            // mode the only Visible one. Every other mode is Gone in both cases.
            if (reverseParameter != null)
            {
                return value == SearchMode.Jobs ? ViewStates.Visible : ViewStates.Gone;
            }
            return value == SearchMode.Offices ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
