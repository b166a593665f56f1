/*
 * Binding converter that maps true to Visible and false to Gone, so a hidden view also gives up
 * its layout space.
 */
using System;
using System.Globalization;
using Android.Views;
using Cirrious.CrossCore.Converters;

namespace Zenvafen.Ralvolor.Droid.Converters
{
    public class BoolToViewStatesValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
