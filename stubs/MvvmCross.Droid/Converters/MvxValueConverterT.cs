// Stand-in for MvvmCross.Converters.MvxValueConverter<TFrom, TTo> (MvvmCross 6.x): typed converter; a value that does not
// cast to TFrom (or a conversion that throws) gives MvxBindingConstant.UnsetValue, as in MvvmCross.
using System;
using System.Globalization;
using MvvmCross.Binding;

namespace MvvmCross.Converters
{
    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return Convert((TFrom)value, targetType, parameter, culture);
            }
            catch (Exception)
            {
                return MvxBindingConstant.UnsetValue;
            }
        }

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                return ConvertBack((TTo)value, targetType, parameter, culture);
            }
            catch (Exception)
            {
                return MvxBindingConstant.UnsetValue;
            }
        }

        protected virtual TFrom ConvertBack(TTo value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
