// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Binding.ExtensionMethods.MvxTypeExtensions.MakeSafeValue: fits a bound value to the target's type.
using System;
using System.ComponentModel;
using System.Globalization;

namespace Cirrious.MvvmCross.Binding.ExtensionMethods
{
    public static class MvxTypeConversion
    {
        public static object MakeSafeValue(Type targetType, object value)
        {
            if (targetType == null || targetType == typeof(object))
                return value;
            if (value == null)
                return targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
            if (targetType.IsInstanceOfType(value))
                return value;
            if (targetType == typeof(string))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (underlying.IsEnum)
                return value is string text ? System.Enum.Parse(underlying, text) : System.Enum.ToObject(underlying, value);
            if (value is string s)
                return TypeDescriptor.GetConverter(underlying).ConvertFromString(s);
            if (value is IConvertible)
                return Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
            return value;
        }
    }
}
