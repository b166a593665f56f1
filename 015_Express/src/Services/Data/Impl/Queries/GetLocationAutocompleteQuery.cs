/*
 * Asks the REST service for location suggestions matching GeoAutocompleteParams and returns them
 * as IGeoSuggestion items, with no local cache. It is marked as a secured, device-id and
 * user-agent request.
 */
using Express.MobileApi.Dto.Interfaces.Geo;
using Express.MobileApi.Dto.Parameters.Geo;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Express.Services.Data.Impl.Queries
{
    public class GetLocationAutocompleteQuery : RequestWithArgument<GeoAutocompleteParams, IEnumerable<IGeoSuggestion>>, ISecuredRequest,
        IDeviceIdRequest,
        IUserAgentRequest
    {
        public GetLocationAutocompleteQuery(GeoAutocompleteParams parameters) : base(parameters)
        {
        }

        protected override async Task<Response<IEnumerable<IGeoSuggestion>>> ExecuteRequestCore(Core.Services.Rest.IRestClient restClient)
        {
            // The list is read as concrete GeoSuggestion items and assigned straight to
            // IEnumerable<IGeoSuggestion>. That works because IEnumerable<T> is covariant for
            // reference types, so no Cast is needed, unlike the IList-returning queries.
            var response = await restClient.ExecuteRequestAsync<IEnumerable<Express.Models.Suggestions.GeoSuggestion>>(Argument);

            return new Response<IEnumerable<IGeoSuggestion>>()
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Value = response.Value,
                Type = response.Type
            };
        }
    }
}
