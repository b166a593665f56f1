/*
 * Wraps a PrimaryLanguage and maps it to a country id. French maps to AddressConstants.CanadaId,
 * and every other value, including any new enum member, falls to UnitedStatesId.
 */
using Express.Configuration;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;

namespace Express.Models.ApplicationProfile
{
    public class UserPrimaryLanguage
    {
        public UserPrimaryLanguage(PrimaryLanguage primaryLanguage)
        {
            PrimaryLanguage = primaryLanguage;
        }

        /// <summary>
        /// The setter is private, so the value is only set by the constructor.
        /// </summary>
        public PrimaryLanguage PrimaryLanguage { get; private set; }
    }

    public static class UserPrimaryLanguageHelper
    {
        public static int TransformUserPrimaryLanguangeToCountryCode(this UserPrimaryLanguage userLanguage)
        {
            // Because this is an extension method, a null userLanguage throws
            // NullReferenceException here.
            switch (userLanguage.PrimaryLanguage)
            {
                case PrimaryLanguage.French: return AddressConstants.CanadaId;
                default: return AddressConstants.UnitedStatesId;
            }
        }
    }
}
