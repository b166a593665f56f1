/*
 * Fetches referral sources over REST with no local cache, supplying only the live fetch hook; it
 * implements the device id and user agent interfaces but not ISecuredRequest.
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
	public class GetReferralsQuery : RequestWithArgument<ReferralSourcesParams, IReferralSourceResponse>, IDeviceIdRequest, IUserAgentRequest
	{
		public GetReferralsQuery(ReferralSourcesParams parameters) : base(parameters)
		{
		}

		protected override async Task<Response<IReferralSourceResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into ReferralSourcesResponse, then copies its fields onto a Response
			// typed by IReferralSourceResponse.
			var response = await restClient.ExecuteRequestAsync<ReferralSourcesResponse>(Argument);
			return new Response<IReferralSourceResponse>
			{
				Value = response.Value,
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type
			};
		}
	}
}
