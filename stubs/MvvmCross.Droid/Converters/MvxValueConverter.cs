// Stand-in for MvvmCross.Converters.MvxValueConverter (MvvmCross 6.x): the untyped base converter, passing values through.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;

        public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }
}
