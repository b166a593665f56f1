/*
 * Sends the account-creation parameters through the REST client and returns a new Response that
 * carries only the reply's error, success flag and type. The class also declares the
 * ISecuredRequest, IDeviceIdRequest and IUserAgentRequest interfaces next to its argument base
 * class.
 */
using System.Threading.Tasks;
using Express.Core.Services.Rest;
using Express.MobileApi.Dto.Parameters.Account;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;

namespace Express.Queries
{
    public class CreateAccountWithUserNameCommand : RequestWithArgument<CreateAccountExplicitParams2>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public CreateAccountWithUserNameCommand(CreateAccountExplicitParams2 createAccountParams) 
            : base(createAccountParams)
        {
        }

        protected override async Task<Response> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync(Argument);

            // Only these three fields are copied, so any other data in the client's reply is not
            // passed back to the caller.
            return new Response
            {
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
