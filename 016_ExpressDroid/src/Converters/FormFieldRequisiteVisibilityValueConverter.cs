/*
 * Maps a boolean to view visibility, shown when it equals FormFieldRequired.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace Express.Droid.Converters
{
    public class FormFieldRequisiteVisibilityValueConverter : MvxValueConverter<bool, ViewStates>
    {
        protected virtual bool FormFieldRequired => true;

        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-null parameter inverts the result: with the default true, value true gives
            // Gone here and Visible below.
            if (parameter != null)
            {
                return value == FormFieldRequired ? ViewStates.Gone : ViewStates.Visible;
            }

            return value == FormFieldRequired ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
