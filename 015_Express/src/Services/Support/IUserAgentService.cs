/*
 * Supplies system and language values and a full user agent string.
 */
namespace Express.Services.Support
{
    public interface IUserAgentService
    {
        string GetSystemValue();

        string GetLanguageValue();

        string GetUserAgent();
    }
}
