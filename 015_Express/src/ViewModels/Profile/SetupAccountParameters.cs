/*
 * Holds a SetupAccountCode together with optional personal information and a country, so the three
 * can be passed around as one object.
 */
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;

namespace Express.ViewModels.Profile
{
    public class SetupAccountParameters
    {
        /// <summary>
        /// nameof gives the literal "SetupAccountCode", so renaming that type also changes this key
        /// string.
        /// </summary>
        public static readonly string RequestCode = nameof(SetupAccountCode);

        /// <summary>
        /// Only the code is set here, so PersonalInformation and CountrySeekingWorkIn stay null.
        /// </summary>
        public SetupAccountParameters(SetupAccountCode accountCode)
        {
            AccountCode = accountCode;
        }
        public SetupAccountParameters(SetupAccountCode accountCode, PersonalInformationParams personalInformation, ICountry countrySeekingWorkIn)
        {
            this.AccountCode = accountCode;
            this.PersonalInformation = personalInformation;
            this.CountrySeekingWorkIn = countrySeekingWorkIn;
        }
        public SetupAccountCode AccountCode { get; set; }

        public PersonalInformationParams PersonalInformation { get; set; }

        public ICountry CountrySeekingWorkIn { get; set; }
    }
}
