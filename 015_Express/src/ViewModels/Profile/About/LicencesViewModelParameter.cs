/*
 * Carries a list of licence entries as a navigation parameter object.
 */
namespace Express.ViewModels.Profile.About
{
    using Express.Models.Profile;
    using System.Collections.Generic;

    public class LicencesViewModelParameter
    {
        public IList<LicenceInfo> Licences { get; set; }
    }
}
