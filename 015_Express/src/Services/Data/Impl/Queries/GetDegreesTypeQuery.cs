/*
 * Fetches the degree type lookup from the server and returns it as IDegreeResponse, with no local
 * cache. Unlike the certificate and country lookups, it implements ISecuredRequest, so an
 * authorization header is added whenever the headers provider returns a value.
 */
using System.Threading.Tasks;
using Express.Core.Exceptions.Logic;
using Express.Models.Lookup;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the degrees.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument, TResult}" />
    /// <seealso cref="ISecuredRequest" />
    public class GetDegreesTypeQuery : RequestWithArgument<DegreesParams, IDegreeResponse>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetDegreesTypeQuery(DegreesParams parameters) : base(parameters) { }

        protected override async Task<Response<IDegreeResponse>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<DegreeResponse>(Argument);
            // All four fields are copied into a new response, since the concrete DegreeResponse
            // reply cannot be returned through the interface type directly.
            return new Response<IDegreeResponse>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
