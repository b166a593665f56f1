/*
 * Fills the current account's UserInfo from profile data, taken either from personal information
 * plus credentials status or from a social login response. Each overload awaits GetCurrentAccount,
 * overwrites selected fields on the returned object and returns that same object.
 */
using System.Threading.Tasks;
using Express.Interfaces;
using Express.Models;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;

namespace Express.Helpers
{
    public static class UserInfoHelper
    {
        private const int DefaultUserPid = 0;

        /// <summary>
        /// A null personalInformation leaves Pid at 0 and the names and contacts empty;
        /// credentialsUpdatedInfo must not be null. A user whose credentials were not updated is
        /// marked as inquiring, and the social provider is reset to None.
        /// </summary>
        public static async Task<UserInfo> PopulateUserInfo(IAccountService accountService, IPersonalInformation personalInformation, ICredentialsUpdatedInfo credentialsUpdatedInfo)
        {
            var userInfo = await accountService.GetCurrentAccount();

            userInfo.Pid = personalInformation?.Pid ?? DefaultUserPid;
            userInfo.FirstName = personalInformation?.FirstName ?? string.Empty;
            userInfo.LastName = personalInformation?.LastName ?? string.Empty;
            userInfo.EmailAddress = personalInformation?.Email ?? string.Empty;
            userInfo.PhoneNumber = personalInformation?.CellPhone ?? string.Empty;
            userInfo.IsInquiringUser = !credentialsUpdatedInfo.CredentialsUpdated;
            userInfo.SocialProvider = SocialProvider.None;

            return userInfo;
        }

        /// <summary>
        /// response.Data must not be null. Pid and IsInquiringUser are left as GetCurrentAccount
        /// returned them.
        /// </summary>
        public static async Task<UserInfo> PopulateUserInfo(IAccountService accountService, SocialLoginResponse response, SocialProvider provider)
        {
            var userInfo = await accountService.GetCurrentAccount();

            userInfo.FirstName = response.Data.FirstName ?? string.Empty;
            userInfo.LastName = response.Data.LastName ?? string.Empty;
            userInfo.EmailAddress = response.Data.Email ?? string.Empty;
            userInfo.PhoneNumber = response.Data.PhoneNumber ?? string.Empty;
            userInfo.SocialProvider = provider;

            return userInfo;
        }
    }
}
