/*
 * Shows a view only when its bound text has content: a null or empty string gives Gone and any
 * other string gives Visible. The parameter is not used.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class StringVisibilityConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            return !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
