/*
 * Shows the checked icon only for Checked. None and DetailsNoIdent hide it with Gone. Any other
 * indicator, such as Details, makes it Invisible.
 */
using System;
using System.Globalization;
using Android.Views;
using Express.ViewModels;
using MvvmCross.Converters;

namespace Express.Droid.Converters.ListItemIndicator
{
    class ListItemIndicatorCheckedIconVisibilityConverter : MvxValueConverter<Express.ViewModels.ListItemIndicator, ViewStates>
    {
        protected override ViewStates Convert(Express.ViewModels.ListItemIndicator value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case Express.ViewModels.ListItemIndicator.Checked:
                    return ViewStates.Visible;
                case Express.ViewModels.ListItemIndicator.None:
                    return ViewStates.Gone;
                case Express.ViewModels.ListItemIndicator.DetailsNoIdent:
                    return ViewStates.Gone;
                // Invisible still reserves the icon's space in the layout, unlike Gone.
                default:
                    return ViewStates.Invisible;
            }
        }
    }
}
