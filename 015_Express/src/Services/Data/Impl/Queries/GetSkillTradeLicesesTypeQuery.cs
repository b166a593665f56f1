/*
 * Fetches skill and trade license types over REST without local caching, supplying only the live
 * fetch hook, and does not implement ISecuredRequest.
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
	public class GetSkillTradeLicesesTypeQuery : RequestWithArgument<SkillTradeLicencesParams, ISkillTradeLicenseResponse>, IDeviceIdRequest, IUserAgentRequest
	{
		public GetSkillTradeLicesesTypeQuery(SkillTradeLicencesParams parameters) : base(parameters)
		{
		}

		protected override async Task<Response<ISkillTradeLicenseResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into SkillTradeLicenseResponse, whose error, success flag, type and
			// value are copied onto a Response typed by ISkillTradeLicenseResponse.
			var response = await restClient.ExecuteRequestAsync<SkillTradeLicenseResponse>(Argument);
			return new Response<ISkillTradeLicenseResponse>
			{
				Value = response.Value,
				Error = response.Error,
				Succeed = response.Succeed,
				Type = response.Type
			};
		}
	}
}
