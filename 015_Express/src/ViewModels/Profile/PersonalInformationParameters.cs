/*
 * Carries the profile's personal information, the country sought for work and the country list
 * into the edit-personal-information dialog, which is identified by RequestCode.
 */
using System.Collections;
using System.Collections.Generic;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.Shared;

namespace Express.ViewModels.Profile
{
    using Dialogs;

    public class PersonalInformationParameters : BaseDialogToHideParameters
    {
        public IPersonalInformation PersonalInformation { get; set; }
        public ICountry CountrySeekingWorkIn { get; set; }
        public IEnumerable<ICountry> Countries { get; set; }
        public const string RequestCode = "EditPersonalInformation";
    }
}
