/*
 * Gates re-entry to the app behind a device check. On initialization it loads the current
 * account's user name and decides between the fingerprint plugin's prompt and a password field
 * whose hash is compared against one in the secure store. Callers await
 * IsAuthenticationSuccessfulTask for the outcome: a successful check completes it with true. A
 * sign-out shows a spinner, publishes a RefreshTokenFailedMessage, and completes the task with
 * false only when a TabBarSectionMessage arrives afterwards. While the native prompt is running,
 * the DuringNativeAuthentication flag blocks both completion and sign-out. The messenger
 * subscription made in the constructor is released when the task completes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Models;
using Express.Core.Services.Data;
using Express.Services;
using Express.Services.ContextualHelp;
using Express.Services.Data;
using Express.Services.Dialog;
using Express.Services.Dialog.Parameters;
using MvvmCross.Navigation;
using Plugin.Fingerprint.Abstractions;
using Serilog;
using MvvmCross.Commands;
using Plugin.Fingerprint;

namespace Express.ViewModels
{
    [ScreenName("Device Authentication")]
    public class DeviceAuthViewModel : BaseViewModel
    {
        /// <summary>
        /// TrySetResult sets this at most once, so later attempts are ignored and the first outcome
        /// stands.
        /// </summary>
        private readonly TaskCompletionSource<bool> _authTcs;
        private readonly IFingerprint _fingerprintService;
        private readonly IAccountService _accountService;
        private readonly ISecureStoreService _secureStoreService;
        private readonly IDeviceIdService _deviceIdService;
        private readonly INativeAppService _nativeAppService;
        private readonly IContextualHelpService _contextualHelpService;
        /// <summary>
        /// Token for the TabBarSectionMessage subscription made by Register in the constructor and
        /// released by Unregister once the task completes.
        /// </summary>
        private MvvmCross.Plugin.Messenger.MvxSubscriptionToken _tabBarSectionToken;

        /// <summary>
        /// Set only by a sign-out; until then HandleTabBarSection ignores tab bar messages, so they
        /// cannot complete the task.
        /// </summary>
        private bool _isAwaitingCompleteLogout;
        /// <summary>
        /// Id of the spinner shown during sign-out, so HandleTabBarSection can hide that same
        /// dialog.
        /// </summary>
        private string _loggingOutDialogId;
        private bool _logoutAvailable;
        private bool _passwordAuthEnabled;
        /// <summary>
        /// A public field rather than a property, so assigning it raises no change notification;
        /// the PasswordAuthEnabled assignment that follows it in InitializeInternal raises all
        /// properties instead.
        /// </summary>
        public bool FingerprintAvailable;

        private string _username;
        private string _password;
        private bool _showPassword;

        public DeviceAuthViewModel
            (IDataContext dataContext, ILogger logger, IAnalyticsService trackerService, ISettingsService settingsService,
             IParameterService parametersService, IProcessHUDService processHUDService, IMvxNavigationService navigationService,
             IFingerprint fingerprintService, IAccountService accountService, ISecureStoreService secureStoreService, IDeviceIdService deviceIdService,
             INativeAppService nativeAppService, IContextualHelpService contextualHelpService)
            : base(dataContext, logger, trackerService, settingsService, parametersService, processHUDService, navigationService)
        {
            _fingerprintService = fingerprintService;
            _accountService = accountService;
            _secureStoreService = secureStoreService;
            _deviceIdService = deviceIdService;
            _nativeAppService = nativeAppService;
            _contextualHelpService = contextualHelpService;

            _authTcs = new TaskCompletionSource<bool>();

            // CanExecute reads DoDeviceAuthCommandEnabled, so in password mode the button stays
            // disabled until a password is typed.
            DeviceAuthCommand = new MvxAsyncCommand(DoDeviceAuthentication, () => DoDeviceAuthCommandEnabled);
            ShowHidePasswordCommand = new MvxCommand(() => { ShowPassword = !ShowPassword; });
            LogoutCommand = new MvxCommand(DoLogout);
            ForgotPasswordCommand = new MvxAsyncCommand(DoForgotPassword);

            // Subscribing in the constructor means a TabBarSectionMessage can be handled before
            // Initialize has run; the subscription lives until FinishAuthTask completes the task.
            Register();
        }

        public override async Task Initialize()
        {
            await InitializeInternal();
        }

        internal async Task InitializeInternal()
        {
            await base.Initialize();

            var currentAccount = await _accountService.GetCurrentAccount();
            // With no current account, Username is null and DescriptionText starts with ": ". The
            // Username setter raises only Username, so DescriptionText has to be raised here
            // explicitly.
            Username = currentAccount?.UserName;
            RaisePropertyChanged(() => DescriptionText);

            // Availability takes two checks. Example: IsAvailableAsync returns true but
            // GetAvailabilityAsync reports NoFingerprint; isFingerprintAvailable becomes false and
            // the screen opens in password mode.
            var isFingerprintAvailable = await _fingerprintService.IsAvailableAsync(true);

            if (isFingerprintAvailable)
            {
                isFingerprintAvailable =
                    await _fingerprintService.GetAvailabilityAsync(true) != FingerprintAvailability.NoFingerprint;
            }

            FingerprintAvailable = isFingerprintAvailable;
            // Password mode is the fallback when the fingerprint prompt cannot be used, and in
            // that mode sign-out is offered at once. In fingerprint mode sign-out stays hidden
            // until HandleDeviceAuthenticationFailure shows it.
            PasswordAuthEnabled = !FingerprintAvailable;
            if (PasswordAuthEnabled)
            {
                LogoutAvailable = true;
            }

            // Help stays hidden on this screen and is turned back on only by a successful check in
            // HandleReAuthenticationFinished; a sign-out leaves it hidden.
            _contextualHelpService.SetDialogVisibility(false);
        }

        /// <summary>
        /// Resolves to true after a matching password or a successful fingerprint prompt, and to
        /// false after a sign-out completes; a failed attempt leaves it pending.
        /// </summary>
        public Task<bool> IsAuthenticationSuccessfulTask => _authTcs.Task;
        public ICommand DeviceAuthCommand { get; }
        public ICommand LogoutCommand { get; }
        public ICommand ForgotPasswordCommand { get; }

        public ICommand ShowHidePasswordCommand { get; }
        /// <summary>
        /// Set around the AuthenticateAsync call; while it is true, FinishAuthTask and DoLogout do
        /// nothing.
        /// </summary>
        public bool DuringNativeAuthentication { get; set; }

        public string LogoutText => GetTranslation(nameof(BaseResources.SignOut));
        public string HeaderText => GetTranslation(nameof(BaseResources.SignIn));
        /// <summary>
        /// Reflects the current mode; it refreshes because the PasswordAuthEnabled setter raises
        /// every property.
        /// </summary>
        public string DeviceAuthText =>
            PasswordAuthEnabled ? GetTranslation(nameof(BaseResources.SignIn)) : GetTranslation(nameof(BaseResources.Authenticate));
        public string DescriptionText => Username + ": " + GetTranslation(nameof(BaseResources.InOrderToProtect));
        public string UsernameLabelText => GetTranslation(nameof(BaseResources.ExpressUsername));
        public string PasswordLabelText => GetTranslation(nameof(BaseResources.Password));
        public string PasswordAuthenticationLabelText => GetTranslation(nameof(BaseResources.EnterYourExpressPassword));
        public string ForgotPasswordText => GetTranslation(nameof(BaseResources.ForgotYourPassword));

        public bool LogoutAvailable
        {
            get => _logoutAvailable;
            set
            {
                _logoutAvailable = value;
                RaisePropertyChanged(() => LogoutAvailable);
            }
        }

        public bool PasswordAuthEnabled
        {
            get => _passwordAuthEnabled;
            set
            {
                _passwordAuthEnabled = value;
                // Raises every property because DeviceAuthText, DoDeviceAuthCommandEnabled and the
                // view's mode-dependent bindings all derive from this flag.
                this.RaiseAllPropertiesChanged();
            }
        }

        public override bool IsInSecuredFlow => false;

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                RaisePropertyChanged(() => Username);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                // In password mode the command's enabled state depends on Password, so it is
                // raised on every change.
                RaisePropertyChanged(() => DoDeviceAuthCommandEnabled);
            }
        }

        public bool ShowPassword
        {
            get => _showPassword;
            set
            {
                _showPassword = value;
                RaisePropertyChanged(() => ShowPassword);
                RaisePropertyChanged(() => ShowHidePasswordButtonLabel);
            }
        }

        public string ShowHidePasswordButtonLabel => 
            ShowPassword ? GetTranslation(nameof(BaseResources.Hide)) : GetTranslation(nameof(BaseResources.Show));
        /// <summary>
        /// Fingerprint mode is always enabled. Example: PasswordAuthEnabled true and Password ""
        /// gives false; Password "a" gives true.
        /// </summary>
        public bool DoDeviceAuthCommandEnabled => !PasswordAuthEnabled || !string.IsNullOrEmpty(Password);

        public void FinishAuthTask(bool success)
        {
            // During the native prompt the call is ignored entirely, so neither the task nor the
            // subscription changes.
            if (DuringNativeAuthentication == false)
            {
                _authTcs.TrySetResult(success);
                Unregister();
            }
        }

        /// <summary>
        /// Routes by mode. In fingerprint mode availability is read again at tap time: Available or
        /// Unknown attempts the prompt, and any other status takes the failure path and shows an
        /// error dialog.
        /// </summary>
        internal async Task DoDeviceAuthentication()
        {
            if (PasswordAuthEnabled)
            {
                await DoPasswordAuthentication();
            }
            else
            {
                var availability = await _fingerprintService.GetAvailabilityAsync(true);

                if (availability == FingerprintAvailability.Available ||
                    availability == FingerprintAvailability.Unknown)
                {
                    // Brackets the prompt so that a sign-out tap or a FinishAuthTask call during
                    // it has no effect. The flag is cleared before the result is handled so that a
                    // success can complete the task.
                    DuringNativeAuthentication = true;
                    var result = await _fingerprintService.AuthenticateAsync(new AuthenticationRequestConfiguration(
                        GetTranslation(nameof(BaseResources.PleaseAuthenticate)),
                        "Authentication required to access requested resources.")
                    {
                        AllowAlternativeAuthentication = true
                    });
                    DuringNativeAuthentication = false;

                    if (result.Status == FingerprintAuthenticationResultStatus.Succeeded)
                    {
                        HandleReAuthenticationFinished(true);
                    }
                    else
                    {
                        HandleDeviceAuthenticationFailure();
                    }
                }
                else
                {
                    // Failure handling runs before the error dialog, so the mode switch and the
                    // sign-out button are already applied behind it.
                    HandleDeviceAuthenticationFailure();

                    var dialogData = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation(nameof(BaseResources.UnableToSignIn)))
                        .AddMessage(GetTranslation(nameof(BaseResources.ConfirmTheUsernameAndPasswordAreEnteredCorrectly)))
                        .AddDuration(ProcessHUDConstants.DefaultHUDTime);

                    await ProcessHUDService.ShowDialogAsync(dialogData.Build());
                }
            }
        }

        internal async Task DoPasswordAuthentication()
        {
            // The key is derived from the device id, so the stored hash is looked up per device.
            var deviceSpecificPasswordSecureStoreKey =
                SecureStoreConstants.PasswordHashBasedOn(_deviceIdService.GetOrGenerateDeviceId());

            var storedPasswordHash = _secureStoreService.GetString(deviceSpecificPasswordSecureStoreKey);
            var givenPasswordHash = _secureStoreService.HashString(Password);

            // Only a hash equal to the stored one succeeds. On a mismatch the user stays on this
            // screen with an error dialog and the task stays pending.
            if (storedPasswordHash == givenPasswordHash)
            {
                HandleReAuthenticationFinished(true);
            }
            else
            {
                var dialogData = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation(nameof(BaseResources.UnableToSignIn)))
                        .AddMessage(GetTranslation(nameof(BaseResources.ConfirmTheUsernameAndPasswordAreEnteredCorrectly)));

                await ProcessHUDService.ShowDialogAsync(dialogData.Build());
            }
        }

        private void HandleDeviceAuthenticationFailure()
        {
            // After a failed fingerprint attempt, password mode is offered only if a password hash
            // is stored for this device. Example: no stored hash gives an empty string, so
            // PasswordAuthEnabled stays false and only sign-out is added.
            PasswordAuthEnabled = !string.IsNullOrEmpty(
                _secureStoreService.GetString(
                    SecureStoreConstants.PasswordHashBasedOn(_deviceIdService.GetOrGenerateDeviceId())));

            LogoutAvailable = true;

            // Raised through the main thread because this can run after an awaited plugin call.
            InvokeOnMainThread(() => { RaisePropertyChanged(() => DoDeviceAuthCommandEnabled); });

            this.RaiseAllPropertiesChanged();
        }

        private void DoLogout()
        {
            //During the native fingerprint authentication, the END process will not be sent.
            if (DuringNativeAuthentication == false)
            {
                HandleReAuthenticationFinished(false);
            }
        }

        /// <summary>
        /// Opens the password reset URL taken from the web settings; exceptions are routed through
        /// ExecuteInCatchBlockWithErrorHandling.
        /// </summary>
        private async Task DoForgotPassword()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                var setting = await DataContext.WebSettingsService.GetSettingsAsync();

                if (setting.Succeed || setting.Value != null)
                {
                    await _nativeAppService.OpenUrl(setting.Value.GetValue(SettingType.PasswordResetUrl));
                }
            });
        }

        /// <summary>
        /// Success completes the task at once, records user activity for the idle tracker and
        /// re-enables help. Failure does not complete the task here; it waits for the
        /// TabBarSectionMessage handled in HandleTabBarSection.
        /// </summary>
        private void HandleReAuthenticationFinished(bool success)
        {
            if (success)
            {
                FinishAuthTask(true);
                UserIdleService.TrackUserActivity();
                _contextualHelpService.SetDialogVisibility(true);
            }
            else
            {
                _isAwaitingCompleteLogout = true;
                _loggingOutDialogId =
                    ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(nameof(BaseResources.PleaseWait))));
                //Delegate that we're no longer authenticated to Home-VM once it's ready for it
                MessengerService.Publish(new Messages.RefreshTokenFailedMessage(this, false));
            }
        }

        /// <summary>
        /// Acts only after a sign-out has started: it completes the task with false and hides the
        /// spinner opened for it.
        /// </summary>
        private void HandleTabBarSection(TabBarSectionMessage message)
        {
            if (_isAwaitingCompleteLogout)
            {
                FinishAuthTask(false);
                ProcessHUDService.HideDialog(_loggingOutDialogId);
            }
        }

        private void Register()
        {
            _tabBarSectionToken = MessengerService.SubscribeOnMainThread<TabBarSectionMessage>(HandleTabBarSection);
        }

        /// <summary>
        /// Reached through FinishAuthTask once the task has a result.
        /// </summary>
        private void Unregister()
        {
            MessengerService.Unsubscribe<TabBarSectionMessage>(_tabBarSectionToken);
            _tabBarSectionToken.Dispose();
        }
    }
}
