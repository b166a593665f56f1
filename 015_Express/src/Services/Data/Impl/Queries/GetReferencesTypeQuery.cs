/*
 * Fetches reference types over REST with no local cache; only the live fetch hook is supplied, and
 * unlike the cached queries it does not implement ISecuredRequest.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Lookup;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
	public class GetReferencesTypeQuery : RequestWithArgument<ReferenceTypesParams, IReferenceTypeResponse>, IDeviceIdRequest, IUserAgentRequest
	{
		public GetReferencesTypeQuery(ReferenceTypesParams parameters) : base(parameters)
		{
		}

		protected override async Task<Response<IReferenceTypeResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into ReferenceTypeResponse and copies its fields onto a Response typed
			// by IReferenceTypeResponse.
			var response = await restClient.ExecuteRequestAsync<ReferenceTypeResponse>(Argument);
			return new Response<IReferenceTypeResponse>
			{
				Value = response.Value,
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type
			};
		}
	}
}
