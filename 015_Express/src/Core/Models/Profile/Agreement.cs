/*
 * Carries two nullable flags, so each answer can be true, false or left unset (null).
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;

namespace Express.Core.Models.Profile
{
    public class Agreement : IAgreement
    {
        public bool? IsAuthorized { get; set; }
        public bool? MeetsAgeRequirement { get; set; }
    }
}
