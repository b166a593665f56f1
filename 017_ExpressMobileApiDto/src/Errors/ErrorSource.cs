/*
 * Unknown comes first, so it is the default value, 0.
 */
namespace Express.MobileApi.Dto.Errors
{
    public enum ErrorSource
    {
        Unknown,

        Express,

        Azure,

        ThirdParty
    }
}
