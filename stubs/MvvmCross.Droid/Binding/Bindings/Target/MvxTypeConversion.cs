// Stand-in machinery (MvvmCross binding): makes a bound value fit the property it is written to, as MvvmCross's
// auto-conversion does (strings, numbers, enums, nullables; null -> default for value types).
using System;
using System.Globalization;

namespace MvvmCross.Binding.Bindings.Target
{
    public static class MvxTypeConversion
    {
        public static object To(object value, Type type)
        {
            if (type == typeof(object))
                return value;
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            var underlying = Nullable.GetUnderlyingType(type) ?? type;
            if (underlying == typeof(string))
                return value.ToString();
            try
            {
                if (underlying.IsEnum)
                    return value is string s ? Enum.Parse(underlying, s, true) : Enum.ToObject(underlying, value);
                if (value is IConvertible)
                    return System.Convert.ChangeType(value, underlying, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
            }
            return underlying.IsValueType ? Activator.CreateInstance(underlying) : null;
        }
    }
}
