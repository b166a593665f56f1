/*
 * Settable pair of access token and refresh token strings.
 */
namespace Express.MobileApi.Dto.Interfaces.Authentication
{
    public interface ITokenModel
    {
        string Token { get; set; }
        string RefreshToken { get; set; }
    }
}
