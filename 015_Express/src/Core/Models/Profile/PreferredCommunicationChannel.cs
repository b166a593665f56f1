/*
 * Holds the preferred contact method as a single ContactType enum value.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Core.Models.Profile
{
    public class PreferredCommunicationChannel : IPreferredCommunicationChannel
    {
        public ContactType PreferredContactMethod { get; set; }
    }
}
