/*
 * Maps a bool to a view visibility, using Gone (no layout space) for false and Visible for true.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class BooleanVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            // Any non-null parameter inverts the mapping, whatever its value: true with a
            // parameter gives Gone.
            if (reverseParameter != null)
            {
                return value ? ViewStates.Gone : ViewStates.Visible;
            }

            return !value ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
