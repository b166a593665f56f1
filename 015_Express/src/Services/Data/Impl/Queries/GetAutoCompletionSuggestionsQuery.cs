/*
 * Requests keyword autocompletion suggestions for the query text and hands back the returned
 * strings unchanged, without storing them locally.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.Autocomplete;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the autocompletion suggestions.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="ISecuredRequest" />
    public class GetAutoCompletionSuggestionsQuery : RequestWithArgument<AutocompleteKeywordsParams, IEnumerable<string>>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetAutoCompletionSuggestionsQuery(AutocompleteKeywordsParams searchParams) : base(searchParams)
        {
            // Trimming happens at construction, before any request runs. A query of "  nurse  "
            // becomes "nurse", and a null query is left null rather than throwing.
            Argument.Query = Argument.Query?.Trim();  
        }

        protected override async Task<Response<System.Collections.Generic.IEnumerable<string>>> ExecuteRequestCore(IRestClient restClient)
        {
            // The result type already matches the declared one, so the response needs no
            // rewrapping.
            return await restClient.ExecuteRequestAsync<IEnumerable<string>>(Argument);
        }
    }
}
