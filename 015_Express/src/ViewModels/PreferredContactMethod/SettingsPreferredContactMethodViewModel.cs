/*
 * Preferred contact method screen opened from settings. It adds a contact preferences title and
 * two extra texts to the shared base behavior. Unlike the apply-flow screen, Prepare expects the
 * IPersonalInformation object itself rather than a wrapper. Any other parameter leaves
 * PersonalInformation unset, and the base call, text and email commands need it.
 */
using Serilog;
using Express.CustomAttributes;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Services.Facade;
using Express.Interfaces;
using Express.Interfaces.Dialog;

namespace Express.ViewModels.PreferredContactMethod
{
	[ScreenName("Preferred Contact Method Settings")]
	public class SettingsPreferredContactMethodViewModel : BasePreferredContactMethodViewModel
	{
		public SettingsPreferredContactMethodViewModel(
			Core.Services.Data.IDataContext dataContext,
			IProfileFacade profileFacade,
			ILogger logger,
			IAnalyticsService analyticsService,
			IParameterService parameterService,
			ISettingsService settingsService,
			IProcessHUDService processHUDService,
			MvvmCross.Navigation.IMvxNavigationService navigationService,
			IPermissionsService permissionsService,
			IDeviceSettingsService deviceSettingsService
		) : base(dataContext, profileFacade, logger, analyticsService, parameterService, settingsService, processHUDService, navigationService, permissionsService, deviceSettingsService)
		{
		}

		public override string Title => GetTranslation("ContactPreferences");

		public string ExpressContactText => GetTranslation("ExpressMayContactYouBy");

		public string GoToSettingsButtonText => GetTranslation("GoToSettings");

		public override void Prepare(object parameters)
		{
			// Only a direct IPersonalInformation is accepted; the wrapper type used in the apply
			// flow does not match here.
			if (parameters is IPersonalInformation personalInformation)
			{
				PersonalInformation = personalInformation;
			}
		}
	}
}
