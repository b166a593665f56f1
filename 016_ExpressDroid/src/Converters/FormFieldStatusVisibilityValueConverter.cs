/*
 * Maps a form field status flag to visibility in inverted form: true hides the view with Gone, and
 * false shows it.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class FormFieldStatusVisibilityValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
