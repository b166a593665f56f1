/*
 * Sends authentication parameters to the server and returns the token it gets back, rewrapped from
 * the concrete TokenModel as ITokenModel. It does not implement ISecuredRequest, so
 * PopulateHeaders adds only device id and user agent headers and no authorization header.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Parameters.Authentication;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the token.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument, TResult}" />
    public class GetAuthenticationTokenQuery : RequestWithArgument<AuthenticateExpressParams, ITokenModel>, IDeviceIdRequest, IUserAgentRequest
    {
        public GetAuthenticationTokenQuery(AuthenticateExpressParams argument) : base(argument) { }

        protected override async Task<Response<ITokenModel>> ExecuteRequestCore(IRestClient restClient)
        {
            // Nothing is cached or stored locally; the token only goes back to the caller inside
            // the response.
            var response = await restClient.ExecuteRequestAsync<TokenModel>(Argument);
            return new Response<ITokenModel>
                {
                    Error = response.Error,
                    Succeed = response.Succeed,
                    Type = response.Type,
                    Value = response.Value
                };
        }
    }
}
