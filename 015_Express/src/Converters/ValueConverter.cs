using System;
using System.Collections.Generic;
using System.Linq;
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Jobs.Params;
using Express.MobileApi.Dto.Parameters.Jobs;
using Newtonsoft.Json;

namespace Express.Converters
{
    /// <summary>
    /// Conversions between the keyword list and its text, and between stored and sent models.
    /// </summary>
    public static class ValueConverter
    {
        public const string KeywordsSeparator = ", ";

        /// <summary>
        /// Copies by JSON round trip: members with the same names carry over.
        /// </summary>
        public static T Convert<T>(object value)
            => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));

        public static string KeywordsToString(this IEnumerable<IKeyword> keywords)
            => keywords == null ? string.Empty : string.Join(KeywordsSeparator, keywords.Select(k => k.Value));

        /// <summary>
        /// Splits the text at commas. A piece equal to a known keyword keeps that keyword (and its
        /// source); any other piece is a keyword the user typed.
        /// </summary>
        public static IEnumerable<IKeyword> MatchStringToKeywords(string text, IEnumerable<IKeyword> knownKeywords)
        {
            var known = knownKeywords?.ToList() ?? new List<IKeyword>();
            if (string.IsNullOrWhiteSpace(text))
            {
                return new List<IKeyword>();
            }

            return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(piece => piece.Trim())
                .Where(piece => piece.Length > 0)
                .Select(piece => known.FirstOrDefault(k => string.Equals(k.Value, piece, StringComparison.OrdinalIgnoreCase))
                                 ?? new Keyword { Value = piece, Source = KeywordSource.User })
                .ToList();
        }
    }
}
