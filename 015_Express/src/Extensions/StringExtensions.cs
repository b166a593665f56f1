using System.Linq;
using System.Text.RegularExpressions;

namespace Express.Extensions
{
    public static class StringExtensions
    {
        public enum PhoneNumberFormat
        {
            /// <summary>
            /// 555-123-4567
            /// </summary>
            Default,
            /// <summary>
            /// (555) 123-4567
            /// </summary>
            InParentheses
        }

        public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

        /// <summary>
        /// The common beginning of both texts, e.g. "(405) 5" and "(405) 55" give "(405) 5".
        /// </summary>
        public static string Intersection(this string value, string other)
        {
            if (value == null || other == null)
                return string.Empty;
            var length = 0;
            while (length < value.Length && length < other.Length && value[length] == other[length])
                length++;
            return value.Substring(0, length);
        }

        public static bool IsNullOrWhiteSpace(this string value) => string.IsNullOrWhiteSpace(value);

        /// <summary>
        /// Cuts the text to at most maxLength characters; null stays null.
        /// </summary>
        public static string LimitLength(this string value, int maxLength)
            => value != null && value.Length > maxLength ? value.Substring(0, maxLength) : value;

        /// <summary>
        /// A ten-digit number (or eleven digits starting with the country code 1) is written in the
        /// given format; any other text is returned as it is.
        /// </summary>
        public static string FormatPhoneNumber(this string value, PhoneNumberFormat format = PhoneNumberFormat.Default)
        {
            if (value == null)
            {
                return null;
            }

            var digits = new string(value.Where(char.IsDigit).ToArray());
            if (digits.Length == 11 && digits[0] == '1')
            {
                digits = digits.Substring(1);
            }

            if (digits.Length != 10)
            {
                return value;
            }

            return format == PhoneNumberFormat.InParentheses
                ? $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6)}"
                : $"{digits.Substring(0, 3)}-{digits.Substring(3, 3)}-{digits.Substring(6)}";
        }

        /// <summary>
        /// True when the text holds at least one HTML tag.
        /// </summary>
        public static bool IsHtml(this string value)
            => !string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"<\s*/?\s*[a-zA-Z][^>]*>");
    }
}
