/*
 * Wraps account creation and sign-in over the data context's authentication service. Sign-in also
 * applies the user's primary language as the UI culture and can flag the current account as an
 * inquiring user.
 */
using Express.Core.Services.Data;
using Express.Helpers;
using Express.Interfaces;
using Express.Models;
using Express.Models.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Parameters.Account;
using Express.Services.Data.Impl.Rest;
using System.Threading.Tasks;

namespace Express.Services.Facade.Impl
{
    public class AuthenticationFacade : IAuthenticationFacade
    {
        /// <summary>
        /// The constructor does not set this field, so it must be assigned through DataContext
        /// before either method runs.
        /// </summary>
        private IDataContext _dataContext;

        public IDataContext DataContext
        {
            get => _dataContext;
            set => _dataContext = value;
        }

        private readonly IAccountService _accountService;

        public AuthenticationFacade(IAccountService accountService)
        {
            _accountService = accountService;
        }

        public async Task<Response> CreateAccountWithUserName(CreateAccountExplicitParams2 parameters)
        {
            return await _dataContext.AuthenticationService.ExpressAccountCreationWithUserName(parameters);
        }

        public async Task<Response<ITokenModel>> SignIn(string username, string password, bool needsAccountSetup = false)
        {
            var signInResponse = await _dataContext.AuthenticationService.ExpressAuthentication(username, password);

            if (!signInResponse.Succeed)
            {
                return signInResponse;
            }

            // The language lookup runs only after a successful sign-in. If the lookup fails, the
            // culture is left unchanged and the sign-in still counts as a success.
            var primaryLanguageResponse = await _dataContext.ProfileService.GetUserPrimaryLanguage(CachedRequestMode.Cached);

            if (primaryLanguageResponse.Succeed)
            {
                CultureHelper.SetUICulture(primaryLanguageResponse.Value.PrimaryLanguage);
            }

            if (!needsAccountSetup)
            {
                return signInResponse;
            }

            // Account setup reads the current account, sets IsInquiringUser and saves it. The
            // original sign-in response is returned on every path.
            var account = await _accountService.GetCurrentAccount();
            account.IsInquiringUser = true;
            await _accountService.UpdateUserInfo(account);

            return signInResponse;
        }
    }
}
