/*
 * Handles sign-in, third-party sign-in, logout, account creation and account update against the
 * server, and keeps the resulting tokens, username and password hash in the secure store. Every
 * secure-store key is built from the device id, so each helper first asks the device-id service
 * for it. A successful sign-in stores the tokens, resets the cache-validation entries and marks
 * user activity. Logout cancels running data contexts, calls the server, then wipes tokens,
 * credentials, file cache and database.
 */
using System;
using System.Threading.Tasks;
using Express.Configuration;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Parameters.Account;
using Express.MobileApi.Dto.Parameters.Authentication;
using Express.Models;
using Express.Models.Authentication;
using Express.Queries;
using Express.Services.Data.Impl.Queries;
using Express.Core.Services.Data;
using Express.Core.Services.Rest;
using Express.Services.Data.Impl.Rest;
using Express.Services.Support;
using Serilog;

namespace Express.Services.Data.Impl
{
	public class AuthenticationService : DataServiceBase, IAuthenticationService
	{
		readonly ICacheValidationService _cachedValidationService;
		readonly IDeviceIdService _deviceIdService;
		readonly ISettingsService _settingsService;
		readonly IDataContextManager _dataContextManager;
		readonly IAccountService _accountService;
		readonly IUserIdleService _userIdleService;

		public AuthenticationService(IDataContextManager dataContextManager, IHeadersProviderService headersProviderService, ITokenRefreshService tokenRefreshService, ISecureStoreService secureStoreService, ISerializer serializator, IDatabaseContextFactory databaseContextFactory, IConfigurationService configurationService, IRestClientFactory restClientFactory, IConnectivityService connectivityService, ICacheValidationService cachedValidationService,
									 ILogger logger, IFileCache fileCache, IDeviceIdService deviceIdService, ISettingsService settingsService,
									 IAccountService accountService,
                                     IUserIdleService userIdleService) : base(headersProviderService, tokenRefreshService, secureStoreService, serializator, databaseContextFactory, configurationService, restClientFactory, connectivityService, logger, fileCache)
		{
			_cachedValidationService = cachedValidationService;
			_deviceIdService = deviceIdService;
			_settingsService = settingsService;
			_dataContextManager = dataContextManager;
			_accountService = accountService;         
			_userIdleService = userIdleService;
		}

		/// <summary>
		/// Stores only a hash of the password, produced by the secure store, under a key built from
		/// the device id.
		/// </summary>
		private void SavePassword(string password)
		{
			SecureStoreService.SaveString(SecureStoreConstants.PasswordHashBasedOn(_deviceIdService.GetOrGenerateDeviceId()), SecureStoreService.HashString(password));
		}

		private void SaveUsername(string username)
		{
			SecureStoreService.SaveString(SecureStoreConstants.UsernameBasedOn(_deviceIdService.GetOrGenerateDeviceId()), username);
		}

		private void DeletePassword()
		{
			SecureStoreService.DeleteString(SecureStoreConstants.PasswordHashBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
		}

		private void DeleteUsername()
		{
			SecureStoreService.DeleteString(SecureStoreConstants.UsernameBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
		}

		/// <summary>
		/// On success the returned token pair is stored, the username saved, all cache-validation
		/// timestamps cleared and activity tracked, and then the password hash is written. A failed
		/// response is returned unchanged and nothing is stored.
		/// </summary>
		public async Task<Response<ITokenModel>> ExpressAuthentication(string username, string password)
		{
			var response = await ExecuteRequestAsync(new GetAuthenticationTokenQuery(new AuthenticateExpressParams { UserName = username, Password = password }));
			if (response.Succeed)
			{
				SetExpressToken(response.Value);
				SetUserCredentials(username, null);
				_cachedValidationService.InvalidateAll();
                _userIdleService.TrackUserActivity();
			}
            
            // Runs only when the request succeeded.
            if (response.Succeed)
                SavePassword(password);

			return response;
		}

		public async Task<Response> AuthThirdParty(SocialLoginResponse thirdPartyResponse, UserInfo userInfo)
		{
			// The third-party tokens are saved before the request is executed. If the request
			// fails they are deleted again; on success any stored password hash is removed
			// instead.
			SetExpressToken(thirdPartyResponse);
			var response = await ExecuteRequestAsync(new BasicAuthPostCommand(new AuthenticateThirdPartyParams()));
            if (response.Succeed)
            {
                DeletePassword();
            }
            else
            {
                DeleteTokensCore();
            }

            // Activity is tracked whether or not the request succeeded.
            _userIdleService.TrackUserActivity();

            return response;
		}

		/// <summary>
		/// Logs out in a fixed order: cancel running operations, tell the server, then clear local
		/// state. With force set, local cleanup runs even when the server call fails or throws.
		/// </summary>
		public async Task<Response> Logout(bool force = false)
		{
			var response = new Response();
			using (var dbContext = DatabaseContextFactory.CreateContext(DatabaseAccess.ReadWrite))
			{
				try
				{
					Logger.Information("Cancelling running tasks");
					await _dataContextManager.CancelAll();

					// Rest and data exceptions are swallowed so that a thrown request counts like
					// a failed one; response then keeps the instance created above.
					try
					{
						response = await ExecuteRequestAsync(new BasicAuthPostCommand(new LogoutParams()));  
					}
					catch (RestException)
					{
					}
					catch (DataException)
					{
					}

					if (!response.Succeed)
					{
						Logger.Information("Failed to log out");

						if (!force)
							return response;
					}

					Logger.Information("User has been logged out");

					Logger.Information("Deleting tokens");
                    DeleteTokensCore();

				    // The username survives logout only when remember-login is enabled, while the
				    // password hash is always removed.
				    if (!_settingsService.RememberLoginEnabled)
				    {
				        DeleteUsername();
				    }

				    DeletePassword();

                    Logger.Information("Clearing database and file cache");

					_cachedValidationService.InvalidateAll();
					await FileCache.ClearFileCache();
					await dbContext.DatabaseService.ClearAllData();

					Logger.Information("Logout successfully finished");
				}
				catch (Exception ex)
				{
					Logger.Error($"Failed to logout: {ex}");
					return response;
				}

				return response;
			}
		}

		/// <summary>
		/// Creates the account using username based authentication.
		/// </summary>
		/// <returns>The account creation with user name.</returns>
		/// <param name="createAccountParams">Account creation parameters.</param>
		public async Task<Response> ExpressAccountCreationWithUserName(CreateAccountExplicitParams2 createAccountParams)
		{
			var response = await ExecuteRequestAsync(new CreateAccountWithUserNameCommand(createAccountParams));

			if (response.Succeed)
			{
				SetUserCredentials(createAccountParams.Username, createAccountParams.Password);
			}
            
            return response;
		}

		/// <summary>
		/// Update AuthenticatePasswordAccount
		/// </summary>
		/// <param name="updateAccountParams">Update account parameters</param>
		public async Task<Response> ExpressAccountUpdate(UpdateAccountParams2 updateAccountParams, string userName = null)
		{
			Response response = await ExecuteRequestAsync(new UpdateAccountCommand(updateAccountParams));
			if (response.Succeed)
			{
				SetUserCredentials(userName, updateAccountParams.NewPassword);

				var accountInfo = await _accountService.GetCurrentAccount();
				accountInfo.IsInquiringUser = false;

				await _accountService.UpdateUserInfo(accountInfo);
			}

			return response;
		}

		public void DeleteTokens()
		{
            DeleteTokensCore();
		}

	    /// <summary>
	    /// Removes both the access token and the refresh token; shared by DeleteTokens, failed
	    /// third-party sign-in and logout.
	    /// </summary>
	    private void DeleteTokensCore()
	    {
            SecureStoreService.DeleteString(SecureStoreConstants.AuthTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            SecureStoreService.DeleteString(SecureStoreConstants.RefreshTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
        }

		private void SetExpressToken(ITokenModel tokenModel)
		{
			SecureStoreService.SaveString(SecureStoreConstants.AuthTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()), tokenModel.Token);
			SecureStoreService.SaveString(SecureStoreConstants.RefreshTokenBasedOn(_deviceIdService.GetOrGenerateDeviceId()), tokenModel.RefreshToken);
		}

		/// <summary>
		/// Null arguments are skipped, so callers can update just one of the two values.
		/// </summary>
		private void SetUserCredentials(string username, string password)
		{
			if (username != null)
			{
				SaveUsername(username);
			}

			if (password != null)
			{
				SavePassword(password);
			}
		}
	}
}
