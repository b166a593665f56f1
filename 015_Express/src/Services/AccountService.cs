/*
 * Loads the stored user record and, on a signed-in device, fills in its credentials from the
 * secure store. A device counts as signed in when both an auth token and a refresh token are
 * stored under keys derived from the device id. The same id-derived keys supply the username and
 * password.
 */
using System.Threading.Tasks;
using Express.Configuration;
using Express.Interfaces;
using Express.Models;
using Express.Services.Data;
using Serilog;

namespace Express.Services
{
    public class AccountService : IAccountService
    {
        private readonly ILogger _logger;
        private readonly ISecureStoreService _secureStore;
        private readonly IDatabaseService _dataService;
        private readonly IDeviceIdService _deviceIdService;
        private readonly ISettingsService _settingsService;

        public AccountService(
            ILogger logger,
            ISecureStoreService secureStore,
            IDeviceIdService deviceIdService,
            IDatabaseService dataService,
            ISettingsService settingsService)
        {
            _logger = logger;
            _secureStore = secureStore;
            _dataService = dataService;
            _deviceIdService = deviceIdService;
            _settingsService = settingsService;
        }

        public async Task<UserInfo> GetCurrentAccount()
        {
            var userInfo = await _dataService.GetUserInfo();

            // With no stored record, an empty UserInfo is both persisted and set as the settings'
            // current user. An existing record is returned without touching the settings.
            if (userInfo == null)
            {
                userInfo = new UserInfo();

                await UpdateUserInfo(userInfo);
            }
            else if (IsCurrentUserAuthenticated())
            {
                var deviceId = _deviceIdService.GetOrGenerateDeviceId();
                userInfo.UserName = _secureStore.GetString(SecureStoreConstants.UsernameBasedOn(deviceId));
                userInfo.OriginPassword = _secureStore.GetString(SecureStoreConstants.PasswordBasedOn(deviceId));
            }

            return userInfo;
        }

        public async Task UpdateUserInfo(UserInfo userInfo)
        {
            await _dataService.UpdateUserInfo(userInfo);
            _settingsService.CurrentUser = userInfo;
        }

        public bool IsCurrentUserAuthenticated()
        {
            var deviceId = _deviceIdService.GetOrGenerateDeviceId();
            var authToken = _secureStore.GetString(SecureStoreConstants.AuthTokenBasedOn(deviceId));
            var refreshToken = _secureStore.GetString(SecureStoreConstants.RefreshTokenBasedOn(deviceId));

            // Both tokens must be non-empty, so a stored auth token alone returns false.
            return !string.IsNullOrEmpty(authToken) && !string.IsNullOrEmpty(refreshToken);
        }
    }
}
