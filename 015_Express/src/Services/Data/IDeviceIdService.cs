/*
 * Returns a device id, generating one when none exists.
 */
namespace Express.Services.Data
{
    public interface IDeviceIdService
    {
        string GetOrGenerateDeviceId();
    }
}
