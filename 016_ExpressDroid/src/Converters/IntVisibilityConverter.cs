/*
 * Maps a count to visibility: zero or a negative value hides the view with Gone, and a positive
 * value shows it.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class IntVisibilityConverter : MvxValueConverter<int, ViewStates>
    {
        protected override ViewStates Convert(int value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            // Any non-null parameter inverts the mapping: 3 then gives Gone and 0 gives Visible.
            if (reverseParameter != null)
            {
                return value > 0 ? ViewStates.Gone : ViewStates.Visible;
            }

            return value <= 0 ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
