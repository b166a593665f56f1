/*
 * Scales timeline items to 0.75 when the bound flag is true and keeps them at full size 1
 * otherwise.
 */
using MvvmCross.Converters;
using System;
using System.Globalization;
using Android.Animation;

namespace Express.Droid.Converters
{
    public class TimelineBooleanToScale : MvxValueConverter<bool, float>
    {
        protected override float Convert(bool value, Type targetType, object reverseParameter, CultureInfo culture)
        {
            var result = 1f;

            if (value)
                result = .75f;

            return result;
        }
    }
}
