/*
 * Settable single flag reporting whether credentials were updated.
 */
namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile
{
    public interface ICredentialsUpdatedInfo
    {
        bool CredentialsUpdated { get; set; }
    }
}
