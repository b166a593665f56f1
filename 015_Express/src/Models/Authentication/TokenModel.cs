/*
 * Holds an access token and a refresh token as the plain ITokenModel implementation.
 */
using Express.MobileApi.Dto.Interfaces.Authentication;

namespace Express.Models.Authentication
{
    public class TokenModel : ITokenModel
    {
        public string Token { get; set; }

        public string RefreshToken { get; set; }
    }
}
