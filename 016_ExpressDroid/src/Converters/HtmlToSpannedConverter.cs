/*
 * Converts an HTML string into styled text (ISpanned) that a TextView can display.
 */
using Android.OS;
using Android.Text;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace Express.Droid.Converters
{
    public class HtmlToSpannedConverter : MvxValueConverter<string, ISpanned>
    {
        protected override ISpanned Convert(string htmlText, Type targetType, object reverseParameter, CultureInfo culture)
        {
            ISpanned spanned;
            // The overload with flags exists from API level 24, and ModeLegacy there parses the
            // same way as the single-argument call used on older devices.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                spanned = Html.FromHtml(htmlText, FromHtmlOptions.ModeLegacy);
            }
            else
            {
                spanned = Html.FromHtml(htmlText);
            }

            return spanned;
        }
    }
}
