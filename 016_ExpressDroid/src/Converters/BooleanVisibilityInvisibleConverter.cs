/*
 * Maps a bool to visibility but hides with Invisible, so the hidden view still keeps its place in
 * the layout.
 */
using Android.Views;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class BooleanVisibilityInvisibleConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            // Any non-null parameter inverts the mapping: true then hides the view and false shows
            // it.
            if (reverseParameter != null)
            {
                return value ? ViewStates.Invisible : ViewStates.Visible;
            }

            return !value ? ViewStates.Invisible : ViewStates.Visible;
        }
    }
}
