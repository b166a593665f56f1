/*
 * Fetches settings over REST and caches them in the local database through the web-settings read
 * and save. It supplies its cached-request base with a live fetch, a cache read and a cache write,
 * and is internal and leaves out ISecuredRequest.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Settings;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Services.DataAdapter;

namespace Express.Services.Data.Impl.Queries
{
	internal class GetSettingsQuery : CachedRequestWithArgument<SettingsParams, ISettingsResponse>, IDeviceIdRequest, IUserAgentRequest
	{
		public GetSettingsQuery(SettingsParams requestParams, ICacheValidationService cacheValidationService) :
				base(requestParams, cacheValidationService)
		{
		}

		protected override async Task<Response<ISettingsResponse>> ExecuteRequestCore(IRestClient restClient)
		{
			// Deserializes into SettingsResponse; each response field is copied onto the
			// ISettingsResponse-typed result.
			var response = await restClient.ExecuteRequestAsync<SettingsResponse>(Argument);
			return new Response<ISettingsResponse>
			{
				Error = response.Error,
				Succeed = response.Succeed,
				Value = response.Value,
				Type = response.Type
			};
		}

		protected override async Task<ISettingsResponse> GetCachedDataCore(IDatabaseContext databaseContext)
		{
			// Reads without a key from SettingsParams, so the stored settings do not depend on the
			// parameters.
			return await databaseContext.DatabaseService.GetWebSettings();
		}

		protected override async Task UpdateCacheCore(ISettingsResponse data, IDatabaseContext databaseContext)
		{
			await databaseContext.DatabaseService.SaveWebSettings(data);
		}
	}
}
