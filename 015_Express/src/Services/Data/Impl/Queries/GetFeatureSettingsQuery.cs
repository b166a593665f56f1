/*
 * Fetches feature settings from the REST service and keeps a copy of them in the local database.
 * It gives its cached base class three hooks: a live call that maps the REST reply into an
 * interface-typed response, a read of the stored settings, and a write that saves fresh settings.
 * It is marked IDeviceIdRequest and IUserAgentRequest but, unlike most queries here, not
 * ISecuredRequest.
 */
using Express.Services.Data.Impl.Rest;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    internal class GetFeatureSettingsQuery : CachedRequestWithArgument<Express.MobileApi.Dto.Parameters.Settings.FeatureSettingsParams, Express.MobileApi.Dto.Interfaces.Settings.IFeatureSettingResponse>,
        Express.Services.Data.Requests.IDeviceIdRequest,
        Express.Services.Data.Requests.IUserAgentRequest
    {
        public GetFeatureSettingsQuery(Express.MobileApi.Dto.Parameters.Settings.FeatureSettingsParams requestParams, ICacheValidationService cacheValidationService) : base(requestParams, cacheValidationService)
        {
        }

        /// <summary>
        /// The reply is read as the concrete FeatureSettingResponse and its fields are copied into
        /// a new response. Response&lt;T&gt; cannot be converted between type arguments, so a new
        /// object is needed, while the model converts to its interface implicitly.
        /// </summary>
        protected override async Task<Response<Express.MobileApi.Dto.Interfaces.Settings.IFeatureSettingResponse>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<Express.Models.Settings.FeatureSettingResponse>(Argument);
            return new Response<MobileApi.Dto.Interfaces.Settings.IFeatureSettingResponse>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }

        /// <summary>
        /// The query argument plays no part here, so one stored copy serves every set of
        /// parameters.
        /// </summary>
        protected override async Task<Express.MobileApi.Dto.Interfaces.Settings.IFeatureSettingResponse> GetCachedDataCore(IDatabaseContext databaseContext)
        {
            return await databaseContext.DatabaseService.GetFeatureSettings();
        }

        /// <summary>
        /// Saves whatever data it is given, for GetCachedDataCore to read back.
        /// </summary>
        protected override async Task UpdateCacheCore(Express.MobileApi.Dto.Interfaces.Settings.IFeatureSettingResponse data, IDatabaseContext databaseContext)
        {
            await databaseContext.DatabaseService.SaveFeatureSettings(data);
        }
    }
}
