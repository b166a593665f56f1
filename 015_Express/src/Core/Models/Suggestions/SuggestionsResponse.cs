/*
 * Suggestion result holding direct matches, plus an adjusted search term with its own matches.
 */
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.Suggestions;

namespace Express.Core.Models.Suggestions
{
    public class SuggestionsResponse : ISuggestionsResponse
    {
        public IEnumerable<string> Matches { get; set; }

        public string AdjustedTerm { get; set; }

        public IEnumerable<string> AdjustedMatches { get; set; }
    }
}
