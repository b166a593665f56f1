/*
 * Preferred contact method screen used inside the apply flow. Prepare takes the personal
 * information and return text from an AppliedPreferredContactParameters object; any other
 * parameter leaves both unset. Whenever true is assigned to
 * NotificationsSettingsInformationEnabled, this class first shows a dialog that offers to open the
 * device settings. Cancel hides the dialog and sets the flag back to false. Go to settings hides
 * it and runs the base GoToSettingsCommand.
 */
using System.Collections.Generic;
using Serilog;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Models;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Facade;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Dialog.Parameters;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;

namespace Express.ViewModels.PreferredContactMethod
{
	public class AppliedPreferredContactParameters
	{
		public IPersonalInformation PersonalInformation { get; set; }

		public string ReturnText { get; set; }
	}

	[ScreenName("Preferred Contact Method in Apply Flow")]
	public class AppliedPreferredContactMethodViewModel : BasePreferredContactMethodViewModel
	{
		private string _returnText;
		public string ReturnText
		{
			get => _returnText;
			set => SetProperty(ref _returnText, value);
		}

		public AppliedPreferredContactMethodViewModel(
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

		public override bool NotificationsSettingsInformationEnabled
		{
			get => base.NotificationsSettingsInformationEnabled;
			set
			{
				// The dialog appears on every assignment of true, even when the value is already
				// true. The base UpdateNotificationSettings assigns true whenever permission is
				// missing, so each refresh without permission shows it again.
				if (value)
					ShowEnableSettingsDialog();
				// The base setter runs after the dialog is requested, so a stored false value
				// becomes true here.
				base.NotificationsSettingsInformationEnabled = value;
			}
		}

		public override void Prepare(object parameters)
		{
			if (parameters is AppliedPreferredContactParameters preferredContactParameters)
			{
				PersonalInformation = preferredContactParameters.PersonalInformation;
				ReturnText = preferredContactParameters.ReturnText;
			}
		}

		private void ShowEnableSettingsDialog()
		{
			DialogOption cancel = new DialogOption(GetTranslation("Cancel"));
			cancel.SelectionHandler += (sender, e) =>
			{
				if (sender is DialogOption dialog)
					ProcessHUDService.HideDialog(dialog.DialogId);
				// Assigning false goes back through this setter, where false shows no dialog.
				NotificationsSettingsInformationEnabled = false;
			};
			DialogOption settings = new DialogOption(GetTranslation("GoToSettings"))
			{ IsHighlighted = true };
			settings.SelectionHandler += (sender, e) =>
			{
				if (sender is DialogOption dialog)
					ProcessHUDService.HideDialog(dialog.DialogId);
				GoToSettingsCommand.Execute(null);
			};
			// Cancel is listed first and Go to settings second; only Go to settings is
			// highlighted.
			ProcessHUDService.ShowDialog(new OptionsDialogParameters(GetTranslation("EnablePushNotifications"), EnableNotificationsText, new List<DialogOption>() { cancel, settings }));
		}

		public string MessageText => GetTranslation("ChooseAnyCombination");
	}
}
