/*
 * Asks the server for information about updated profile credentials and returns it, converted from
 * the concrete CredentialsUpdatedInfo to ICredentialsUpdatedInfo. Nothing is cached or saved
 * locally, so each call goes to the server with the device id, authorization and user agent
 * headers its interfaces select.
 */
using System.Threading.Tasks;
using Express.Models.Profile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Impl.Rest;
using Express.Services.Data.Requests;
using Express.Core.Services.Rest;

namespace Express.Services.Data.Impl.Queries
{
    /// <summary>
    /// Gets the profile updated credentials information.
    /// </summary>
    /// <seealso cref="RequestWithArgument{TArgument, TResult}" />
    public class GetCredentialsUpdatedInfoQuery : RequestWithArgument<GetProfileUpdatedCredentialsInfoParams, ICredentialsUpdatedInfo>, ISecuredRequest, IDeviceIdRequest, IUserAgentRequest
    {
        public GetCredentialsUpdatedInfoQuery(GetProfileUpdatedCredentialsInfoParams argument) : base(argument) { }


        protected override async Task<Response<ICredentialsUpdatedInfo>> ExecuteRequestCore(IRestClient restClient)
        {
            var response = await restClient.ExecuteRequestAsync<CredentialsUpdatedInfo>(Argument);
            // Error, Succeed and Type are copied along with Value, so a failed call keeps its
            // error and response type for the caller.
            return new Response<ICredentialsUpdatedInfo>
            {
                Value = response.Value,
                Error = response.Error,
                Succeed = response.Succeed,
                Type = response.Type
            };
        }
    }
}
