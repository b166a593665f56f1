/*
 * Returns Matches for a term, plus an AdjustedTerm with its own list of AdjustedMatches.
 */
using System.Collections.Generic;

namespace Express.MobileApi.Dto.Interfaces.Suggestions
{
    public interface ISuggestionsResponse
    {
        IEnumerable<string> Matches { get; }
        string AdjustedTerm { get; }
        IEnumerable<string> AdjustedMatches { get; }
    }
}
