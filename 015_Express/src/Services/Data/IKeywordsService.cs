/*
 * Keyword suggestion lookups wrapped in Response, plus recent-keyword history. Skills and
 * autocompletion take an optional limit that defaults to null, and GetSuggestions takes
 * SuggestionFilter values. SaveKeyword is synchronous.
 */
using Express.MobileApi.Dto.Interfaces.Mobile;
using Express.MobileApi.Dto.Interfaces.Suggestions;
using Express.MobileApi.Dto.Parameters.Suggestions.Enums;
using Express.Services.Data.Impl.Rest;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data
{
    public interface IKeywordsService
    {
        Task<Response<IEnumerable<string>>> GetSkillsSuggestions(string query, int? limit = null);

        Task<Response<IEnumerable<string>>> GetAutoCompletionSuggestions(string query, int? limit = null);

        Task<Response<ISuggestionsResponse>> GetSuggestions(string text, IEnumerable<SuggestionFilter> filters);

        Task<IEnumerable<IKeyword>> GetRecentKeywords();

        void SaveKeyword(IKeyword keyword);
    }
}
