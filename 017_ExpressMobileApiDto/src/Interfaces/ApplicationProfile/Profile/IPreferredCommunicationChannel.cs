/*
 * Read-only contract exposing a single ContactType as the preferred contact method.
 */
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile
{
    public interface IPreferredCommunicationChannel
    {
        ContactType PreferredContactMethod { get; }
    }
}
