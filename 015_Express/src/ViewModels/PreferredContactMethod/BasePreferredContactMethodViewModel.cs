/*
 * Shared logic for choosing how the user is contacted: in-app, text, email or phone. UpdateData
 * loads the saved choice through the profile facade and then checks notification permission. The
 * choice is stored as one item from a fixed four-item list, and the four flags are worked out from
 * it. Done, Back and Build profile save the choice only when it differs from the value last
 * fetched or saved, then close with a result. The text, call and email commands read
 * PersonalInformation, which subclasses set in Prepare, and they refuse a channel the user has no
 * phone number or email address for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Extensions;
using Express.ViewModels.Profile;

namespace Express.ViewModels.PreferredContactMethod
{
	public abstract class BasePreferredContactMethodViewModel : BaseViewModel
	{
		/// <summary>
		/// Request code used by both closing paths; the result value tells callers whether to go on
		/// to building a profile.
		/// </summary>
		public static readonly string PreferredContactAfterApply = nameof(PreferredContactAfterApply);

		private readonly IProfileFacade _profileFacade;
		private readonly IPermissionsService _permissionsService;
		private readonly IDeviceSettingsService _deviceSettingsService;

		/// <summary>
		/// Set by subclasses in Prepare; the text, call and email commands read it without a null
		/// check.
		/// </summary>
		protected IPersonalInformation PersonalInformation;

		private bool _notificationFlagChanged;
		private ListItemValueViewModel _preferredContactMethod;
		private bool _notificationsSettingsInformationEnabled;
		/// <summary>
		/// Last contact type known to be stored on the server. Until a fetch returns a known value
		/// it holds the enum's default value.
		/// </summary>
		private ContactType _fetchedContactType;

		public BasePreferredContactMethodViewModel(
			IDataContext dataContext,
			IProfileFacade profileFacade,
			ILogger logger,
			IAnalyticsService analyticsService,
			IParameterService parameterService,
			ISettingsService settingsService,
			IProcessHUDService processHUDService,
			IMvxNavigationService navigationService,
			IPermissionsService permissionsService,
			IDeviceSettingsService deviceSettingsService
		): base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
		{
			_profileFacade = profileFacade;
			// The facade is given this view model's data context before any of its calls are made.
			_profileFacade.DataContext = DataContext;
			_permissionsService = permissionsService;
			_deviceSettingsService = deviceSettingsService;

			// Back behaves exactly like Done, so leaving the screen also saves a changed choice.
			GoBackCommand = new MvxAsyncCommand(DoDone);
			DoneCommand = new MvxAsyncCommand(DoDone);
			BuildProfileCommand = new MvxAsyncCommand(DoBuildProfile);
			NotifyMeCommand = new MvxCommand(DoNotifyMe);
			EmailMeCommand = new MvxCommand(DoEmailMe);
			CallMeCommand = new MvxCommand(DoCallMe);
			TextMeCommand = new MvxCommand(DoTextMe);
			GoToSettingsCommand = new MvxAsyncCommand(DoGoToSettings);
			PreferredContactMethodChangedCommand = new MvxCommand<ListItemValueViewModel>(SelectPreferredContactMethod);
		}

		public override async Task UpdateData(bool live = false)
		{
			await base.UpdateData(live);

			try
			{
				await GetPreferredCommunicationChannels(live);
				// The permission check runs only after the fetch completes. An exception from
				// either step goes to HandleUnhandledServiceException instead of escaping.
				await UpdateNotificationSettings();
			}
			catch (Exception ex)
			{
				await HandleUnhandledServiceException(ex);
			}
		}

		public async Task UpdateNotificationSettings()
		{
			bool isAuthorized = await _permissionsService.IsNotificationPermissionGranted();
			// True means notifications are not authorized, so the view should show how to enable
			// them.
			NotificationsSettingsInformationEnabled = !isAuthorized;
		}

		public virtual string Title => string.Empty;

		public string HeaderText => GetTranslation("HowWouldYouLikeToReceiveUpdates");

		public string NotifyMeText => GetTranslation("NotifyMe");

		public string EmailMeText => GetTranslation("EmailMe");

		public string CallMeText => GetTranslation("CallMe");

		public string TextMeText => GetTranslation("TextMe");

		public string BuildYourProfileText => GetTranslation("BuildYourProfile");

		public string PreferredContactMethodTitle => GetTranslation("PreferredContactMethod");

		public string ContactMethodListTitle => GetTranslation("SelectAPreferredContactMethod");

		public string PreferredContactMethodItemTitle => $"({GetTranslation("PreferredContactMethod")})";

		public string EnableNotificationsText => GetTranslation("InOrderToReceive");

		public ICommand GoBackCommand { get; }

		public ICommand DoneCommand { get; }

		public ICommand BuildProfileCommand { get; }

		public ICommand NotifyMeCommand { get; }

		public ICommand EmailMeCommand { get; }

		public ICommand CallMeCommand { get; }

		public ICommand TextMeCommand { get; }

		public ICommand PreferredContactMethodChangedCommand { get; }

		public ICommand GoToSettingsCommand { get; }

		public bool NotificationFlagChanged
		{
			get => _notificationFlagChanged;
			set => SetProperty(ref _notificationFlagChanged, value);
		}

		public IEnumerable<ListItemValueViewModel> ContactMethodList
		{
			get
			{
				// The getter builds a new list with new items on every read, in the order InApp,
				// Text, Email, Phone. Each item's Model holds its ContactType.
				return new List<ListItemValueViewModel>()
				{
					new ListItemValueViewModel((int)ContactType.InApp, NotifyMeText, ContactType.InApp),
					new ListItemValueViewModel((int)ContactType.Text, TextMeText, ContactType.Text),
					new ListItemValueViewModel((int)ContactType.Email, EmailMeText, ContactType.Email),
					new ListItemValueViewModel((int)ContactType.Phone, CallMeText, ContactType.Phone)
				};
			}
		}

		public ListItemValueViewModel PreferredContactMethod
		{
			// With nothing chosen, the first item is returned, so InApp is the default and
			// NotifyFlag is true.
			get => _preferredContactMethod ?? ContactMethodList.First();
			set
			{
				_preferredContactMethod = value;
				// Raising every flag together keeps all toggles in step, because exactly one of
				// them is true for any selection.
				RaiseAllNeededProperties();
			}
		}

		public virtual bool NotificationsSettingsInformationEnabled
		{
			get => _notificationsSettingsInformationEnabled;
			set => SetProperty(ref _notificationsSettingsInformationEnabled, value);
		}

		public virtual void RaiseAllNeededProperties()
		{
			RaisePropertyChanged(() => PreferredContactMethod);
			RaisePropertyChanged(() => NotifyFlag);
			RaisePropertyChanged(() => EmailFlag);
			RaisePropertyChanged(() => CallFlag);
			RaisePropertyChanged(() => TextFlag);
			RaisePropertyChanged(() => NotificationFlagChanged);
		}

		private ContactType PreferredContactType
		{
			// Reads the ContactType stored in the selected item's Model; the flag properties all
			// depend on it.
			get => (ContactType)PreferredContactMethod.Model;
			// First throws if the value has no entry in ContactMethodList, for example
			// ContactType.Unknown.
			set => PreferredContactMethod = ContactMethodList.First(i => (ContactType)i.Model == value);
		}

		private void SelectPreferredContactMethod(ListItemValueViewModel item)
		{
			PreferredContactMethod = item;
		}

		public bool NotifyFlag => PreferredContactType == ContactType.InApp;

		public bool EmailFlag => PreferredContactType == ContactType.Email;

		public bool CallFlag => PreferredContactType == ContactType.Phone;

		public bool TextFlag => PreferredContactType == ContactType.Text;

		private async Task DoGoToSettings()
		{
			await _deviceSettingsService.OpenAppSettings();
		}

		private async Task DoDone()
		{
			try
			{
				await SetPreferredContact();
			}
			catch (Exception ex)
			{
				await HandleUnhandledServiceException(ex);
			}
			// Closes even if the save failed or threw; the failure has already been reported to
			// the user by then.
			CloseWithResult(this, PreferredContactAfterApply, PreferredContactMethodResult.None);
		}

		private async Task SetPreferredContact()
		{
			// Unchanged choices cost no request and no spinner. For example, if Email was fetched
			// and Email is still selected, the method returns at once.
			if (_fetchedContactType == PreferredContactType)
				return;

			PreferredCommunicationChannelParams parameters = new PreferredCommunicationChannelParams()
			{
				PreferredContactMethod = PreferredContactType
			};
			string dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
			try
			{
				var response = await _profileFacade.SavePreferredContactMethod(parameters);
				// The fetched value is updated only on success, so after a failed save a later
				// Done or Back tries again.
				if (!DtoExtensions.ResponsesContainValue(out Error e, response))
					await ProcessHUDService.ShowDialogAsync(InstabugErrorHelper.CreateInstabugErrorParameter(e, GetScreenName()));
				else
					_fetchedContactType = PreferredContactType;
			}
			finally
			{
				// The spinner is hidden after the error dialog is awaited, and also when the save
				// call throws.
				ProcessHUDService.HideDialog(dialogId);
			}
		}

		private async Task DoBuildProfile()
		{
			try
			{
				await SetPreferredContact();
			}
			catch (Exception ex)
			{
				await HandleUnhandledServiceException(ex);
			}

			// Same save-then-close order as DoDone, but the result asks the caller to continue to
			// profile building.
			CloseWithResult(this, PreferredContactAfterApply, PreferredContactMethodResult.BuildYourProfile);
		}

		public virtual void DoNotifyMe()
		{
			PreferredContactType = ContactType.InApp;
		}

		private void DoCallMe()
		{
			// Calling accepts either a cell or a home phone, while DoTextMe requires a cell phone.
			if (!PersonalInformation.CellPhone.IsNullOrEmpty() || !PersonalInformation.HomePhone.IsNullOrEmpty())
			{
				PreferredContactType = ContactType.Phone;
			}
			else
			{
				// The selection stays as it was. Raising CallFlag makes a bound toggle read the
				// unchanged false value and switch back. The dialog call is not awaited.
				RaisePropertyChanged(() => CallFlag);
				ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(GetTranslation("NoPhoneMessageTitle"), GetTranslation("NoPhoneMessageForCallBody")));
			}
		}

		private void DoTextMe()
		{
			if (!PersonalInformation.CellPhone.IsNullOrEmpty())
			{
				PreferredContactType = ContactType.Text;
			}
			else
			{
				RaisePropertyChanged(() => TextFlag);
				ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(GetTranslation("NoPhoneMessageTitle"), GetTranslation("NoPhoneMessageForTextBody")));
			}
		}

		private void DoEmailMe()
		{
			if (!PersonalInformation.Email.IsNullOrEmpty())
			{
				PreferredContactType = ContactType.Email;
			}
			else
			{
				RaisePropertyChanged(() => EmailFlag);
				ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(GetTranslation("NoEmailMessageTitle"), GetTranslation("NoEmailMessageBody")));
			}
		}

		private async Task GetPreferredCommunicationChannels(bool live)
		{
			// The spinner is shown before the request and removed in the finally block below.
			string dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
			CachedRequestMode cacheRequestMode = live ? CachedRequestMode.Auto : CachedRequestMode.Auto;

			Response<IPreferredCommunicationChannel> response;
			try
			{
				response = await _profileFacade.GetPreferredContactMethod(cacheRequestMode);
			}
			finally
			{
				// The spinner is hidden before the response is checked, so it closes on success,
				// failure and a fetch that throws.
				ProcessHUDService.HideDialog(dialogId);
			}

			if (response.Succeed)
			{
				// A stored Unknown keeps the current selection and leaves _fetchedContactType
				// unchanged.
				if (response.Value.PreferredContactMethod != ContactType.Unknown)
				{
					_fetchedContactType = response.Value.PreferredContactMethod;
					PreferredContactType = response.Value.PreferredContactMethod;
				}
			}
			else
			{
				// On failure the screen name and the response error are attached to the error
				// dialog, which is awaited before UpdateData goes on to the permission check.
				var errorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
				AsyncErrorDialogParametersBuilder parameters = new AsyncErrorDialogParametersBuilder()
					.AddError(response.Error)
					.AddInstabugErrorData(errorData);
				await ProcessHUDService.ShowDialogAsync(parameters.Build());
			}
		}
	}
}
