/*
 * Settable user name and password pair for account action responses.
 */
namespace Express.MobileApi.Dto.Interfaces.Account
{
    public interface IAccountActionResponse
    {
        string UserName { get; set; }
        string Password { get; set; }
    }
}
