/*
 * Hides the bound view with Gone while the refine mode is Selecting and shows it in every other
 * mode.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Android.Views;
using Express.ViewModels.Search;

namespace Express.Droid.Converters
{
    public class RefineModeVisibilityValueConverter : MvxValueConverter<RefineMode, ViewStates>
    {
        protected override ViewStates Convert(RefineMode value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == RefineMode.Selecting ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
