// Stand-in for android.icu.text.NumberFormat (number instance: digit limits and grouping, invariant digits).
using System;
using System.Globalization;

namespace Android.Icu.Text
{
    public class NumberFormat : Java.Lang.Object
    {
        public static NumberFormat NumberInstance => new NumberFormat();
        public int MaximumIntegerDigits { get; set; } = 40;
        public int MaximumFractionDigits { get; set; } = 3;
        public bool GroupingUsed { get; set; } = true;

        public string Format(double number)
        {
            var r = Math.Round(number, MaximumFractionDigits, MidpointRounding.ToEven);
            var s = r.ToString((GroupingUsed ? "#,##0." : "0.") + new string('#', MaximumFractionDigits), CultureInfo.CurrentCulture).TrimEnd('.', ',');
            var neg = s.StartsWith("-");
            var body = neg ? s.Substring(1) : s;
            var sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            var intPart = body.Contains(sep) ? body.Substring(0, body.IndexOf(sep, StringComparison.Ordinal)) : body;
            var digits = intPart.Replace(CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator, "");
            if (digits.Length > MaximumIntegerDigits) body = digits.Substring(digits.Length - MaximumIntegerDigits) + body.Substring(intPart.Length);
            return (neg ? "-" : "") + body;
        }
    }
}
