/*
 * Sends the account-update parameters through the REST client and returns a new Response with only
 * the reply's error, success flag and type. The same three request interfaces as the
 * account-creation command are declared alongside the argument base class.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.Account;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Queries
{
    public class UpdateAccountCommand : RequestWithArgument<UpdateAccountParams2>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public UpdateAccountCommand(UpdateAccountParams2 updateAccountParams)
            : base(updateAccountParams)
        {

        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            // Nothing else from the reply reaches the caller; only these three fields are copied
            // into the new Response.
            return new Response
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
