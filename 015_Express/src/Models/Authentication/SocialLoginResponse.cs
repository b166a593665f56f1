/*
 * Carries the outcome of a social sign-in: the user data, the tokens with the access-token expiry,
 * and an error string that the two checks inspect.
 */
using System;
using Express.MobileApi.Dto.Interfaces.Authentication;

namespace Express.Models.Authentication
{
    public class SocialLoginResponse : ITokenModel
    {
        private static string UserCancelError = "UserCancel";

        public SocialLoginData Data { get; set; }
        public string Token { get; set; }
        public DateTime AccessTokenExpiration { get; set; }
        public string RefreshToken { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Success needs an empty error, a non-empty Token and RefreshToken, and a non-null Data;
        /// AccessTokenExpiration is not checked.
        /// </summary>
        public bool IsSuccessful()
        {
            return string.IsNullOrEmpty(Error) && !string.IsNullOrEmpty(Token) &&
                   !string.IsNullOrEmpty(RefreshToken) && Data != null;
        }

        /// <summary>
        /// Uses an exact, case-sensitive comparison against "UserCancel".
        /// </summary>
        public bool IsCancelledByUser()
        {
            return Error == UserCancelError;
        }
    }
}
