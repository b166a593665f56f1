/*
 * Fetches maintenance settings for MaintenanceSettingsParams from the REST service, with no local
 * cache, and returns them as IMaintenanceSettingsResponse. It is marked as a secured, device-id
 * and user-agent request.
 */
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetMaintenanaceSettingsQuery : RequestWithArgument<MaintenanceSettingsParams, IMaintenanceSettingsResponse>,
        ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetMaintenanaceSettingsQuery(MaintenanceSettingsParams argument) : base(argument)
        {
        }

        protected override async Task<Response<IMaintenanceSettingsResponse>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // Deserializes into the concrete MaintenanceSettings model, then re-wraps it as
            // IMaintenanceSettingsResponse. Error, Succeed and Type are copied unchanged, so
            // callers should check Succeed before trusting Value.
            var response = await restClient.ExecuteRequestAsync<Express.Models.Settings.MaintenanceSettings>(Argument);

            return new Response<IMaintenanceSettingsResponse>()
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
