// Stand-in for MvvmCross.Converters.IMvxValueConverter (MvvmCross 6.x): converts a bound value on its way to and from the view.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}
