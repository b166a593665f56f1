// Stand-in for Akamud.Numericedittext.NumericEditText: an EditText whose text is read as a number
// (digits of any script, e.g. Persian, read as their values; group separators of the current culture ignored;
// text that is not a number reads as the default 0).
using System;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Akamud.Numericedittext
{
    public class NumericEditText : EditText
    {
        public NumericEditText(Context context) : base(context) { }
        public NumericEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public NumericEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public double GetNumericValueOrDefault(double defaultValue = 0)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            System.Text.StringBuilder digits = new System.Text.StringBuilder();
            foreach (char c in Text ?? "")
                digits.Append(char.IsDigit(c) ? (char)('0' + (int)char.GetNumericValue(c)) : c);
            string text = digits.ToString().Replace(format.NumberGroupSeparator, "");
            return double.TryParse(text, NumberStyles.Number, format, out double value) ? value : defaultValue;
        }
    }
}
