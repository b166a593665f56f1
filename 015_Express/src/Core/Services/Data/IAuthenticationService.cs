/*
 * Contract for username/password sign-in, which also yields an ITokenModel, plus third-party
 * sign-in, sign-out, account creation, account update and token removal. Every operation except
 * the synchronous DeleteTokens is asynchronous and reports through a Response.
 */
using Express.Models;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Parameters.Account;
using Express.Services.Data.Impl.Rest;
using System.Threading.Tasks;

namespace Express.Core.Services.Data
{
    public interface IAuthenticationService
    {
        Task<Response<ITokenModel>> ExpressAuthentication(string username, string password);

        Task<Response> AuthThirdParty(SocialLoginResponse thirdPartyResponse, UserInfo userInfo);

        Task<Response> Logout(bool force = false);

        Task<Response> ExpressAccountCreationWithUserName(CreateAccountExplicitParams2 createAccountParams);

        Task<Response> ExpressAccountUpdate(UpdateAccountParams2 updateAccountParams, string userName = null);

        void DeleteTokens();
    }
}
