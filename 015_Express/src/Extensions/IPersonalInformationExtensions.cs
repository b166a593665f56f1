/*
 * Minimum personal info means a non-null record with first and last names plus at least one
 * contact, either an email or a cell phone.
 */
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;

namespace Express.Extensions
{
    public static class IPersonalInformationExtensions
    {
        public static bool HasMinimumPersonalInfo(this IPersonalInformation personalInfo)
            => personalInfo != null &&
               !string.IsNullOrEmpty(personalInfo.FirstName) &&
               !string.IsNullOrEmpty(personalInfo.LastName) &&
               (!string.IsNullOrEmpty(personalInfo.Email) || !string.IsNullOrEmpty(personalInfo.CellPhone));
    }
}
