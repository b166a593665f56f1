/*
 * Fetches suggestions over REST with no local cache, supplying only the live fetch hook; unlike
 * the other uncached lookups here it also implements ISecuredRequest.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Core.Models.Suggestions;
using Express.MobileApi.Dto.Interfaces.Suggestions;
using Express.MobileApi.Dto.Parameters.Suggestions;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
	public class GetSuggestionsQuery : RequestWithArgument<SuggestionsParams, ISuggestionsResponse>, IDeviceIdRequest, ISecuredRequest, IUserAgentRequest
    {
		public GetSuggestionsQuery(SuggestionsParams searchParams) : base(searchParams)
		{
		}

		protected override async Task<Response<ISuggestionsResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into SuggestionsResponse and copies its fields onto a Response typed by
			// ISuggestionsResponse.
			var response = await restClient.ExecuteRequestAsync<SuggestionsResponse>(Argument);
			return new Response<ISuggestionsResponse>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type,
				Value = response.Value
			};
		}
	}
}
