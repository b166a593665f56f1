/*
 * Holds a profile section status, a work history entry and a country as settable properties on top
 * of the inherited dialog parameters, plus a shared request code string.
 */
using MvvmCross.Commands;
using Express.ViewModels.ApiUtils;
using Express.ViewModels.Profile.Details;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.ViewModels.Profile.PastJobs.PastJob;

namespace Express.ViewModels.Profile
{
    public class AddPastJobParameter : BaseDialogToHideParameters
    {
        /// <summary>
        /// Static readonly, so all instances share this one code; its value is the same text as the
        /// field's name.
        /// </summary>
        public static readonly string AddPastJobRequestCode = "AddPastJobRequestCode";

        public ProfileSectionStatus ProfileSectionStatus { get; set; }

        public IWorkHistory WorkHistory { get; set; }

        public Express.MobileApi.Dto.Interfaces.Shared.ICountry CountrySeekingWorkIn { get; set; }
    }
}
