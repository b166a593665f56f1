/*
 * Formats short display strings: a city and state pair, HTML reduced to plain text, and a
 * character limit hint.
 */
using Express.Resources;
using System.Text.RegularExpressions;

namespace Express.Helpers
{
    public static class TextHelper
    {
        public static string GetAdressString(string city, string state)
        {
            if (!string.IsNullOrEmpty(city) && !string.IsNullOrEmpty(state))
            {
                return $"{city}, {state}";
            }
            else
            {
                // With one part missing, no comma is added: city "Springfield" with a null state
                // gives "Springfield", and two missing parts give an empty string.
                return (city + " " + state).Trim();
            }
        }

        public static string RemoveHtmlTags(this string html)
        {
            if (html == null) return null;
            // Style blocks are removed with their contents, every other tag becomes a space, and
            // whitespace runs then collapse. For example, "<p>Hi</p><br/>there" becomes "Hi
            // there".
            var removedTags = Regex.Replace(html, "(?:(?s:<style\\b[^>]*>.*?</style>)|<(?:!|/?[a-zA-Z]+).*?/?>)", " ");
            return Regex.Replace(removedTags, @"\s+", " ").Trim();
        }

        public static string TextCharLimitInformation(int limit)
        {
            // A limit of zero or less produces no hint. A missing resource string falls back to a
            // fixed English format.
            if (limit > 0)
            {
                return string.Format(General.CharLimitInformation ?? "Max. {0} chars", limit);
            }

            return string.Empty;
        }
    }
}
