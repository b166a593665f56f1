/*
 * Resolves a geographic location from GeoLocationParams through the REST service. It derives from
 * RequestWithArgument and supplies only the live call, with no cache read or write hooks. It is
 * marked as a secured, device-id and user-agent request.
 */
using Express.Services.Data.Impl.Rest;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetGeoLocationQuery : RequestWithArgument<MobileApi.Dto.Parameters.Geo.GeoLocationParams, Express.MobileApi.Dto.Interfaces.Geo.IGeoLocation>, Express.Services.Data.Requests.ISecuredRequest,
        Express.Services.Data.Requests.IDeviceIdRequest,
        Express.Services.Data.Requests.IUserAgentRequest
    {
        public GetGeoLocationQuery(Express.MobileApi.Dto.Parameters.Geo.GeoLocationParams parameters) : base(parameters)
        {
        }

        protected override async Task<Response<Express.MobileApi.Dto.Interfaces.Geo.IGeoLocation>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The reply is read as the concrete GeoLocation model. Value goes into the
            // IGeoLocation slot by implicit reference conversion, and Error, Succeed and Type pass
            // through unchanged, so a failed call keeps its error details.
            var response = await restClient.ExecuteRequestAsync<Express.Models.Suggestions.GeoLocation>(Argument);

            return new Response<Express.MobileApi.Dto.Interfaces.Geo.IGeoLocation>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }
    }
}
