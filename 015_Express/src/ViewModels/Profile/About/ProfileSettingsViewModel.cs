/*
 * Builds the profile settings screen as a list of sections made of switch rows, button rows and
 * navigation rows, and handles sign-out. Prepare stores the optional personal information and then
 * builds the sections asynchronously. OnActivated may later rebuild the first section in place.
 * Switch rows read their state through a provider delegate, and their command flips the matching
 * setting. Sign-out shows a confirmation dialog whose id is kept in a static field so its handlers
 * can hide it. A confirmed, successful logout closes the screen and then publishes messages that
 * reset tab badges and tabs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Models.GoogleApi;
using Express.Core.Services.Authopass;
using Express.Core.Services.Data;
using Express.Core.Services.Data.Impl.GoogleApi;
using Express.CustomAttributes;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.MobileApi.Dto;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Models;
using Express.Presentation;
using Express.Services.ContextualHelp;
using Express.Services.Dialog.Parameters;
using Express.Services.Support;
using Express.ViewModels.PreferredContactMethod;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Microsoft.AppCenter.Crashes;
using Serilog;

namespace Express.ViewModels.Profile.About
{
    [ScreenName("Profile Settings")]
    public class ProfileSettingsViewModel : BaseViewModel
    {
        private readonly IAccountService _accountService;
        private readonly IShareService _shareService;
        private readonly IFeatureSettingsService _featureSettingsService;
        private readonly IUserIdleService _userIdleService;
        private readonly ISettingsService _settingsService;
        private readonly IContextualHelpService _contextualHelpService;
        private readonly MvxSubscriptionToken _disableContextualHelpMessage;
        /// <summary>
        /// Set only in Prepare, from ProfileSettingsParameters; while it is null,
        /// BuildApplicationSettingsSection leaves out the contact preferences row.
        /// </summary>
        private IPersonalInformation _personalInformation;

        private ObservableCollection<ListSectionViewModel> _items;
        /// <summary>
        /// The setter raises change notification only when the whole collection is replaced, so
        /// OnActivated raises it itself after replacing one element.
        /// </summary>
        public ObservableCollection<ListSectionViewModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
            }
        }
        public string Title => GetTranslation("Settings");
        public ICommand GoBackCommand { get; }
        /// <summary>
        /// Static, so it is shared by every instance; it holds the id of the sign-out confirmation
        /// dialog so the Yes and No handlers can hide that dialog.
        /// </summary>
        private static string _signOutDialogId;

        public ProfileSettingsViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker,
            ISettingsService settingsService, IParameterService parameterService, 
            IAccountService accountService, IShareService shareService, IProcessHUDService processHUDService,
            IMvxNavigationService navigationService, IFeatureSettingsService featureSettingsService,
            IContextualHelpService helpService, IUserIdleService userIdleService) 
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _accountService = accountService;
            _shareService = shareService;
            _featureSettingsService = featureSettingsService;
            _contextualHelpService = helpService;
            _userIdleService = userIdleService;
            _settingsService = settingsService;

            GoBackCommand = new MvxCommand(GoBack);
        }

        /// <summary>
        /// Prepare is async void, so the sections may still be unbuilt when OnActivated runs; Items
        /// stays null until InitializeItems finishes.
        /// </summary>
        public override async void Prepare(object parameters)
        {
            if (parameters is ProfileSettingsParameters settingsParameters)
            {
                _personalInformation = settingsParameters.PersonalInformation;
            }
            await InitializeItems();
        }   

        public override void OnActivated()
        {
            base.OnActivated();

            // Nothing is done until the sections exist and the help service asks for contextual
            // help to be turned off.
            if (Items == null || !_contextualHelpService.ShouldDisableContextualHelp())
                return;

            // The setting is cleared before the rebuild, and index 0 is the application settings
            // section because GetDefaultSectionsAsync adds it first; the rebuilt switch therefore
            // reads false.
            _settingsService.EnableScreenTips = false;

            Items[0] = BuildApplicationSettingsSection();
            RaisePropertyChanged(() => Items);
        }

        private async Task InitializeItems()
        {
            Items = await GetDefaultSectionsAsync();
        }

		private void GoBack()
		{
			// Closes this screen with the ProfileSettingsParameters request code and a false
			// result.
			this.CloseWithResult(this, ProfileSettingsParameters.RequestCode, false);
		}

		/// <summary>
		/// Both the No option and the dialog's own dismiss callback route to
		/// OptionsDialog_Cancelation, so every way out of the dialog hides it.
		/// </summary>
		private void SignOut()
		{
			try
			{
				var signOutButton = new DialogOption(GetTranslation("Yes"));
				signOutButton.SelectionHandler += OptionsDialog_Confirmation;
				var cancelButton = new DialogOption(GetTranslation("No"), true);
				cancelButton.SelectionHandler += OptionsDialog_Cancelation;
				var options = new OptionsDialogParameters(GetTranslation("ConfirmLogOut"), GetTranslation("ConfirmLogOutMessage"), 
                    new List<DialogOption>{ signOutButton, cancelButton }, OptionsDialog_Cancelation);
				// The returned id is kept so that the option handlers, which only receive sender
				// and args, can hide this dialog.
				_signOutDialogId = ProcessHUDService.ShowDialog(options);
			}
			catch (Exception ex)
			{
				// Failures while building or showing the dialog go to the base class handler
				// instead of escaping the command.
				HandleUnhandledServiceException(ex);
			}
		}

		private async void OptionsDialog_Confirmation(object sender, EventArgs args)
		{
			// Falls back to an empty id when no dialog id was recorded.
			ProcessHUDService.HideDialog(_signOutDialogId ?? string.Empty);

			// A spinner covers the logout call and is hidden before any error dialog appears, so
			// the two are never shown together.
			var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
			var response = await DataContext.AuthenticationService.Logout(false);
			ProcessHUDService.HideDialog(id);

			// On failure the screen stays open and no clearing messages are published; the user
			// sees an error dialog that carries Instabug error data for this screen.
			if (!response.Succeed)
			{
				var instabugData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
				var confirmationOptions = new AsyncErrorDialogParametersBuilder()
					.AddTitle(GetTranslation("FailedToLogOut"))
					.AddError(response.Error)
					.AddInstabugErrorData(instabugData);

				await ProcessHUDService.ShowDialogAsync(confirmationOptions.Build());
				return;
			}

			// The screen is closed first, and only then are the tab badges and tabs reset.
			await _navigationService.Close(this);
            ClearApplicationScreensFromUserData();
		}

        /// <summary>
        /// Publishes three messages: the Messages tab badge is set to 0, the My Jobs badge is set
        /// to false, and the tabs are cleared.
        /// </summary>
        private void ClearApplicationScreensFromUserData()
        {
			MessengerService
			   .Publish(new TabBarBadgeMessage(this, TabBarSectionMessage.TabBarSections.Messages, 0));

            MessengerService.Publish(new TabBarBadgeMyJobsMessage(this, false)); 

			MessengerService.Publish(new ClearTabsMessage(this));
		}

		private void OptionsDialog_Cancelation(object sender, EventArgs args)
		{
			// Hides the confirmation dialog recorded by SignOut without logging out.
			ProcessHUDService.HideDialog(_signOutDialogId);
		}

		private async Task ClearHistory()
		{
			// The clear is awaited, so the confirmation dialog appears only after the search
			// history has actually been cleared.
			await SettingsService.ClearSearchHistory();
			await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("SearchHistoryCleared")));
		}

		/// <summary>
		/// Section order is application settings, security, Other, optional app sharing, then
		/// sign-out last; OnActivated relies on application settings being at index 0.
		/// </summary>
		private async Task<ObservableCollection<ListSectionViewModel>> GetDefaultSectionsAsync()
		{
			var sections = new ObservableCollection<ListSectionViewModel>();
			sections.Add(BuildApplicationSettingsSection());
			sections.Add(await BuildSecuritySection());
			sections.Add(new ListSectionViewModel
			{
				Title = GetTranslation("Other"),
				Items = new List<ListItemViewModel>
				{
					CreateSettingButtonViewModel(GetTranslation("ClearSearchHistory"), true, ProfileSettingButtonViewModel.ButtonType.RemoveRed,
						async () => await ClearHistory())
				}
			});

			// The feature check runs inside the shared error handler, and the share section is
			// added only when AppSharing is active.
			await ExecuteInCatchBlockWithErrorHandling(async () =>
			{
				if (await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.AppSharing))
				{
					sections.Add(
						new ListSectionViewModel
						{
							Items = new List<ListItemViewModel>
							{
								CreateSettingButtonViewModel(GetTranslation("ShareThisAppButtonText"), true, ProfileSettingButtonViewModel.ButtonType.DefaultGray,
									async () => await _shareService.ShareAppLink(DataContext))
							}
						});
				}
			});

			sections.Add(new ListSectionViewModel
			{
				Items = new List<ListItemViewModel>
				{
					CreateSettingButtonViewModel(GetTranslation("SignOut"), true,
					ProfileSettingButtonViewModel.ButtonType.DefaultGray, SignOut)
				}
			});

			return sections;
		}

		/// Application Settings
		private ListSectionViewModel BuildApplicationSettingsSection()
		{
			// The screen tips, Wi-Fi download and distance unit rows are always present, and a
			// contact preferences row may be appended after them.
			var applicationSettingsSection = new ListSectionViewModel
			{
				Title = GetTranslation("ApplicationSettings"),
				Items = new List<ListItemViewModel>
				{
					CreateSettingSwitchViewModel(GetTranslation("EnableScreenTips"), () => SettingsService.EnableScreenTips,
						() =>
						{
                            // Toggling screen tips also sets the My Jobs pull-to-refresh tip to
                            // the new value, then either starts the help screens or stops
                            // contextual help.
                            SettingsService.EnableScreenTips = !SettingsService.EnableScreenTips;

                            _settingsService.ShowMyJobsPullToRefreshTip = SettingsService.EnableScreenTips;

                            if (SettingsService.EnableScreenTips)
                            {
                                _contextualHelpService.InitializeHelpScreens(true);
                            }
                            else
                            {
                                _contextualHelpService.Stop(null);
                            }
						},
                        ListItemIndicator.DetailsNoIdent),

					CreateSettingSwitchViewModel(GetTranslation("DownloadDocsOnWiFiOnly"), () => SettingsService.DownloadDocsOnWifiOnly,
					() => {SettingsService.DownloadDocsOnWifiOnly = !SettingsService.DownloadDocsOnWifiOnly;}, 
                    ListItemIndicator.DetailsNoIdent),

					CreateListItemViewModel<ChangeDistanceUnitViewModel>(GetTranslation("DistanceUnits"), presentationStyle: PresentationStyle.Child)
				}
			};
			// The personal information is passed as navigation parameters, so
			// CreateListItemViewModel opens the row with ShowViewModelAsChildWithCustomParameters.
			if (_personalInformation != null)
			{
				var preferencesViewModel = CreateListItemViewModel<SettingsPreferredContactMethodViewModel>(
					GetTranslation("ContactPreferences"),
					presentationStyle: PresentationStyle.Child,    
					parameters: _personalInformation);
				applicationSettingsSection.Items.Add(preferencesViewModel);
			}
			return applicationSettingsSection;
		}

		private async Task<ListSectionViewModel> BuildSecuritySection()
		{
			// The section starts with an empty list so that rows can be appended conditionally
			// below.
			var section = new ListSectionViewModel {Title = GetTranslation("SecuritySettings"), Items = new List<ListItemViewModel>()};

			await ExecuteInCatchBlockWithErrorHandling(async () =>
			{
				if (await _featureSettingsService.IsFeatureActive(DataContext, FeatureSettingType.EnableReauthentication))
				{
					// The minimal idle time is formatted into the label; for example, 5 fills the
					// translation's first placeholder with 5.
					var idleTime = await UserIdleService.GetMinimalIdleTimeInMinutes();
					section.Items.Add(CreateSettingSwitchViewModel(string.Format(GetTranslation("EnableReauthentication"), idleTime),
						() => SettingsService.ReauthenticationEnabled, () =>
						{
							// The new value is computed once and reused, and only enabling calls
							// TrackUserActivity.
							var enabled = !SettingsService.ReauthenticationEnabled;
							SettingsService.ReauthenticationEnabled = enabled;
							if (enabled)
							{
								_userIdleService.TrackUserActivity();
							}
						}, ListItemIndicator.DetailsNoIdent));
				}
			});

			section.Items.Add(CreateSettingSwitchViewModel(GetTranslation("RememberLoginDetails"), () => SettingsService.RememberLoginEnabled,
					() =>
					{
						var enabled = !SettingsService.RememberLoginEnabled;
						SettingsService.RememberLoginEnabled = enabled;
					},
					 ListItemIndicator.DetailsNoIdent)
			);
			// The change password row is omitted for inquiring users.
			if (!(await _accountService.GetCurrentAccount()).IsInquiringUser)
            {
				// A customAction is supplied, so the generic presentation logic is bypassed; the
				// row first loads the web settings behind a spinner and navigates only when they
				// arrive.
				section.Items.Add(CreateListItemViewModel<ChangePasswordViewModel>(GetTranslation("ChangePassword"), false, customAction: async () =>
				{
					try
					{
						var id = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
						var response = await DataContext.WebSettingsService.GetSettingsAsync();
						ProcessHUDService.HideDialog(id);
						// A null value is treated as failure, and an error dialog is shown instead
						// of navigating.
						if (response.Value == null)
						{
							var instabugData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
							var confirmationOptions = new AsyncErrorDialogParametersBuilder()
								.AddError(response.Error)
								.AddInstabugErrorData(instabugData);
							await ProcessHUDService.ShowDialogAsync(confirmationOptions.Build());
						}
						else
						{
							await _navigationService.Navigate<ChangePasswordViewModel>();
						}
					}
					catch (Exception ex)
					{
						// Exceptions from the settings call or from navigation go to the base
						// class handler.
						await HandleUnhandledServiceException(ex);
					}
				}));
			}
			return section;
		}

		/// <summary>
		/// Builds a selectable row whose command runs customAction when one is given; otherwise
		/// presentationStyle and parameters decide how TViewModel opens. For example, Child with
		/// parameters calls ShowViewModelAsChildWithCustomParameters, Modal calls
		/// ShowViewModelAsModal, and null falls through to plain navigation.
		/// </summary>
		private ListItemViewModel CreateListItemViewModel<TViewModel>(string title, bool highlighted = false, string presentationStyle = null, Action customAction = null, object parameters = null)
			where TViewModel : BaseViewModel
		{
			var action = new Action(() =>
					{
						if (presentationStyle == PresentationStyle.Child)
						{
							if (parameters == null)
							{
								this.ShowViewModelAsChild<TViewModel>();
							}
							else
							{
								this.ShowViewModelAsChildWithCustomParameters<TViewModel>(parameters);
							}
						}
						else if (presentationStyle == PresentationStyle.Modal)
						{
							this.ShowViewModelAsModal<TViewModel>();
						}
						else
						{
							// The navigation task is not awaited, because the command takes a
							// plain Action.
							_navigationService.Navigate<TViewModel>();
						}
					});

			return new ListItemViewModel
			{
				Title = title,
				IsHighlighted = highlighted,
				SelectionCommand = new MvxCommand(customAction ?? action),
				CanSelect = true,
				Indicator = ListItemIndicator.DetailsNoIdent
			};
		}

		/// <summary>
		/// The row is not selectable; its current state comes from the enabled delegate each time
		/// it is read, and switchFunction runs as the command to flip that state.
		/// </summary>
		private ProfileSettingSwitchViewModel CreateSettingSwitchViewModel(string title, Func<bool> enabled, Action switchFunction, ListItemIndicator indicator= ListItemIndicator.DetailsNoIdent)
		{
			return new ProfileSettingSwitchViewModel
			{
				Title = title,
				EnabledProvider = enabled,
				SelectionCommand = new MvxCommand(switchFunction),
				CanSelect = false,
                Indicator = indicator
			};
		}

		/// <summary>
		/// Builds a button row that is not selectable; the action runs through SelectionCommand,
		/// and buttonType chooses the style, such as red for clearing history.
		/// </summary>
		private ProfileSettingButtonViewModel CreateSettingButtonViewModel(string title, bool enabled, ProfileSettingButtonViewModel.ButtonType buttonType, Action action)
		{
			return new ProfileSettingButtonViewModel
			{
				Title = title,
				Enabled = enabled,
				SelectionCommand = new MvxCommand(action),
				CanSelect = false,
				CurrentButtonType = buttonType
			};
		}
	}
}
