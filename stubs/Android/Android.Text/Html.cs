// Stand-in for android.text.Html: tags are dropped, entities decoded (no styling here).
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public static class Html
    {
        public static ISpanned FromHtml(string source) =>
            new SpannedString(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "")));
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => FromHtml(source);
    }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }
}
