namespace Zenvafen.Ralvolor.Core.Helpers
{
    /// <summary>
    /// Plain CSV quoting: literal quotes are doubled, and fields holding a separator are wrapped in
    /// quotes.
    /// </summary>
    public static class CsvFormatHelper
    {
        private const string Quote = "\"";
        private const string EscapedQuote = "\"\"";
        public const string Comma = ",";
        public const string Newline = "\r\n";

        /// <summary>
        /// A lone '\r' is not listed, but "\r\n" is still quoted because it contains '\n'.
        /// </summary>
        private static readonly char[] CharactersThatMustBeQuoted = { ',', '"', '\n' };

        /// <summary>
        /// It escapes the give string by doubling every double quote (") then, where needed, surrounding the
        /// whole string with another set of double quotes. This allows the string to be put
        /// into a CSV file and differentiate control quotes from literal quotes.
        /// </summary>
        public static string Escape(string inputString)
        {
            // Null is returned unchanged. For example, a"b becomes "a""b" and a,b becomes "a,b".
            if (inputString != null)
            {
                // Replace all double quotes with two double quotes.
                if (inputString.Contains(Quote))
                    inputString = inputString.Replace(Quote, EscapedQuote);

                // Only quote the string if it contains a comma, quote, or newline.
                if (inputString.IndexOfAny(CharactersThatMustBeQuoted) != -1)
                    inputString = Quote + inputString + Quote;
            }
            return inputString;
        }

        /// <summary>
        /// This function is the inverse of Escape; it unescapes. It unsurrounds the whole string
        /// with double quotes and then replaces all doubled double quotes ("") with single double quotes.
        /// </summary>
        public static string ReverseEscape(string inputString)
        {
            // Only a value both starting and ending with a quote is unwrapped. Unquoted text is
            // returned as-is, even if it contains doubled quotes.
            if (inputString != null && inputString.StartsWith(Quote) && inputString.EndsWith(Quote))
            {
                inputString = inputString.Substring(1, inputString.Length - 2);
                if (inputString.Contains(EscapedQuote))
                    inputString = inputString.Replace(EscapedQuote, Quote);
            }
            return inputString;
        }
    }
}
