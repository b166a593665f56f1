/*
 * Groups account creation and sign-in behind one facade that has a settable data context. SignIn
 * returns a token model. needsAccountSetup defaults to false, so an ordinary sign-in can leave it
 * out.
 */
using System.Threading.Tasks;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Parameters.Account;
using Express.Services.Data.Impl.Rest;
using Express.Core.Services.Data;

namespace Express.Services.Facade
{
    public interface IAuthenticationFacade
    {
        IDataContext DataContext { get; set; }

        Task<Response> CreateAccountWithUserName(CreateAccountExplicitParams2 parameters);

        Task<Response<ITokenModel>> SignIn(string username, string password, bool needsAccountSetup = false);
    }
}
