/*
 * Maps a bool to an EditText input type so that a password field can be switched between shown and
 * masked text.
 */
using Android.Text;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class BooleanShowHidePasswordConverter : MvxValueConverter<bool, InputTypes>
    {
        protected override InputTypes Convert(bool value, Type targetType, object parameter, CultureInfo culture)
        {
            // A variation flag only takes effect inside an input class, so ClassText is ORed in;
            // true yields the visible-password variation, false the masked one.
            return (value ? InputTypes.TextVariationVisiblePassword : InputTypes.TextVariationPassword) | InputTypes.ClassText;
        }
    }
}
