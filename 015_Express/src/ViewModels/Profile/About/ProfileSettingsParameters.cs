/*
 * A navigation parameter holding personal information, plus a static request code string used to
 * match the result it exchanges.
 */
namespace Express.ViewModels.Profile.About
{
	using MobileApi.Dto.Interfaces.ApplicationProfile.Profile;

    public class ProfileSettingsParameters
    {
		#region Members

		public static readonly string RequestCode = "ProfileSettingsParameters";

        #endregion

        #region Properties

        public IPersonalInformation PersonalInformation { get; set; }

        #endregion
    }
}
