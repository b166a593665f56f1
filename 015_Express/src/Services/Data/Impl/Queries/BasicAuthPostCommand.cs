/*
 * Sends the endpoint definition it is given through the REST client and returns the untyped
 * response unchanged, with no local database step. The interfaces it implements make
 * PopulateHeaders add device id, authorization and user agent headers.
 */
using System;
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    public class BasicAuthPostCommand:RequestWithArgument<IEndpointDefinition>,ISecuredRequest,IDeviceIdRequest, IUserAgentRequest
    {
        public BasicAuthPostCommand(IEndpointDefinition searchParams) : base(searchParams) { }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            return await restClient.ExecuteRequestAsync(Argument);
        }
    }
}
