/*
 * Shows the details icon only when the indicator is Details; every other value, including
 * DetailsNoIdent, yields Gone, so the icon takes no space.
 */
using System;
using System.Globalization;
using Android.Views;
using Express.ViewModels;
using MvvmCross.Converters;

namespace Express.Droid.Converters.ListItemIndicator
{
    class
        ListItemIndicatorDetailsIconVisibilityConverter : MvxValueConverter<Express.ViewModels.ListItemIndicator,
            ViewStates>
    {
        protected override
            ViewStates Convert(Express.ViewModels.ListItemIndicator value, Type targetType, object parameter,
                CultureInfo culture) => value == Express.ViewModels.ListItemIndicator.Details
            ? ViewStates.Visible
            : ViewStates.Gone;
    }
}
