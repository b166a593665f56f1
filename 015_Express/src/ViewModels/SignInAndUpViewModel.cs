/*
 * Drives the sign-in screen, which offers username/password sign-in, social-provider sign-in, a
 * route into account creation and a link to password reset. Each command shows a spinner through
 * ProcessHUDService, calls facades or services, and hides the spinner on each handled failure
 * branch before showing an error dialog. On success the screen closes with true, and Cancel closes
 * it with false. Prepare stores the login source and primary language, which later pick the header
 * text, filter the sign-up countries and decide which office-apply analytics events fire. The
 * SocialLogin delegate must be assigned before a social command runs, because DoSocialSignIn calls
 * it directly.
 */
using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Localization;
using Express.Messages;
using Express.Models;
using Express.Models.ApplicationProfile;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Settings;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Settings;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Services.Support;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Express.ViewModels
{
    [ScreenName("Sign In and Sign Up")]
    public class SignInAndUpViewModel : BaseViewModel<bool>
    {
        private readonly IProfileFacade _profileFacade;
        private readonly IAuthenticationFacade _authenticationFacade;
        private readonly IAccountService _accountService;
        private readonly IWebSettingsService _webSettingsService;
        private readonly ISecureStoreService _secureStoreService;
        private readonly IDeviceIdService _deviceIdService;
        private readonly INativeAppService _nativeAppService;
        private readonly IConnectivityService _connectivityService;

        // For Create Account plugin call
        private PrimaryLanguage? _primaryLanguage;

        /// <summary>
        /// Backing field for LoginSource. It keeps the enum's default value until Prepare supplies
        /// SignInAndUpParameters.
        /// </summary>
        private LoginSource _loginSource;
        private string _username;
        private string _password;
        private bool _showPassword;

        // Do this so we can inject our Login mock provider is unit tests
        public Func<SocialProvider, ISettingsResponse, Task<SocialLoginResponse>> SocialLogin;
        /// <summary>
        /// Holds the running social login only while DoSocialSignIn awaits it, and is reset to null
        /// once the login completes. If the awaited task throws, the reset is skipped and the field
        /// stays set.
        /// </summary>
        public Task<SocialLoginResponse> SocialLoginTask;

        /// <summary>
        /// Gives both facades the same DataContext this view model uses, then builds every command.
        /// The three social commands differ only in the provider they pass to DoSocialSignIn.
        /// </summary>
        public SignInAndUpViewModel(
            IDataContext dataContext, 
            IProfileFacade profileFacade, 
            IAuthenticationFacade authenticationFacade,
            ILogger logger, 
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IParameterService parameterService,
            IAccountService accountService,
            ISecureStoreService secureStoreService,
            IDeviceIdService deviceIdService,
            INativeAppService nativeAppService,
            IWebSettingsService webSettingsService,
            IConnectivityService connectivityService) : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            _profileFacade = profileFacade;
            _profileFacade.DataContext = DataContext;

            _authenticationFacade = authenticationFacade;
            _authenticationFacade.DataContext = DataContext;

            _accountService = accountService;
            _webSettingsService = webSettingsService;
            _secureStoreService = secureStoreService;
            _deviceIdService = deviceIdService;
            _nativeAppService = nativeAppService;
            _connectivityService = connectivityService;

            CancelCommand = new MvxAsyncCommand(DoCancel);
            SignInWithFacebookCommand = new MvxAsyncCommand(() => DoSocialSignIn(SocialProvider.Facebook));
            SignInWithLinkedInCommand = new MvxAsyncCommand(() => DoSocialSignIn(SocialProvider.LinkedIn));
            SignInWithAppleCommand = new MvxAsyncCommand(() => DoSocialSignIn(SocialProvider.Apple));

            SignInCommand = new MvxAsyncCommand(DoSignIn);
            ShowHidePasswordCommand = new MvxCommand(DoShowHidePassword);
            SignUpCommand = new MvxAsyncCommand(DoSignUp);
            ForgotPasswordCommand = new MvxAsyncCommand(DoForgotPassword);
        }

        /// <summary>
        /// Prefills the fields from the secure store, using keys derived from the device id, so
        /// stored credentials reappear. The setters trim these values and refresh SignInEnabled.
        /// The password always starts masked.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            Username = _secureStoreService.GetString(SecureStoreConstants.UsernameBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            Password = _secureStoreService.GetString(SecureStoreConstants.PasswordBasedOn(_deviceIdService.GetOrGenerateDeviceId()));
            ShowPassword = false;
        }

        /// <summary>
        /// Each activation resets the create-account process, so returning to this screen starts
        /// any later sign-up afresh.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            CreateAccountProcess.ResetCreateAccountProcess();
        }

        /// <summary>
        /// Parameters are optional. A null value, or anything that is not SignInAndUpParameters,
        /// leaves LoginSource and _primaryLanguage unchanged.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var viewParameters = parameters as SignInAndUpParameters;

            // Handle Create Account Plugin
            if (viewParameters != null)
            {
                LoginSource = viewParameters.LoginSource;
                _primaryLanguage = viewParameters.PrimaryLanguage;
            }
        }

        /// <summary>
        /// Space-separated OpenID Connect scope list. It is static, so it can be read without an
        /// instance.
        /// </summary>
        public static string Scope => "openid profile api email phone offline_access";

        /// <summary>
        /// Custom-scheme callback URI for the external sign-in flow. It is static, like Scope.
        /// </summary>
        public static string RedirectUri => "com.belsato.mobile://callback";

        #region Properties

        /// <summary>
        /// Both apply sources share the apply header, while Preferences and any other value use the
        /// plain header. Because this property has no backing field, the LoginSource setter raises
        /// its change notification.
        /// </summary>
        public string HeaderText =>
            LoginSource switch
            {
                LoginSource.Preferences => GetTranslation("SignInOrSignUp"),
                LoginSource.Applying => GetTranslation("SignInOrSignUpToApply"),
                LoginSource.ApplyingToOffice => GetTranslation("SignInOrSignUpToApply"),
                _ => GetTranslation("SignInOrSignUp"),
            };

        public string MessageText => GetTranslation("HaveAnExpressAccount");
        public string ForgotPasswordText => GetTranslation("ForgotPassword");
        public string DontHaveAnAccountText => GetTranslation("DontHaveAnAccount");
        public string SignUpText => GetTranslation("SignUp");
        public string NextButtonTitle => GetTranslation("Next");
        public string SignInWithLabelText => GetTranslation("OrSignInWith");
        public string CancelText => GetTranslation("Cancel");
        public string SignInButtonTitle => GetTranslation("SignIn");
        public string UsernameLabelText => GetTranslation("ExpressUsername");
        public string PasswordLabelText => GetTranslation("Password");

        /// <summary>
        /// Also raises change notifications for HeaderText and MessageText. Those are computed
        /// properties, so bound views would not otherwise refresh.
        /// </summary>
        public LoginSource LoginSource
        {
            set
            {
                SetProperty(ref _loginSource, value);
                RaisePropertyChanged(() => HeaderText);
                RaisePropertyChanged(() => MessageText);
            }
            get => _loginSource;
        }

        /// <summary>
        /// Trims the value before storing it, so ' user1 ' is kept as 'user1' and whitespace-only
        /// input becomes empty; null stays null. SignInEnabled is re-raised because it reads this
        /// value.
        /// </summary>
        public string Username
        {
            set
            {
                SetProperty(ref _username, value?.Trim());
                RaisePropertyChanged(() => SignInEnabled);
            }
            get => _username;
        }

        /// <summary>
        /// Trimmed the same way as Username, so leading or trailing spaces typed into a password
        /// are dropped before SignIn receives it.
        /// </summary>
        public string Password
        {
            set
            {
                SetProperty(ref _password, value?.Trim());
                RaisePropertyChanged(() => SignInEnabled);
            }
            get => _password;
        }

        /// <summary>
        /// Re-raises ShowHidePasswordButtonLabel, which is computed from this flag.
        /// </summary>
        public bool ShowPassword
        {
            set
            {
                SetProperty(ref _showPassword, value);
                RaisePropertyChanged(() => ShowHidePasswordButtonLabel);
            }

            get => _showPassword;
        }

        /// <summary>
        /// The label names the action the button would perform: while the password is visible it
        /// reads Hide.
        /// </summary>
        public string ShowHidePasswordButtonLabel => ShowPassword ? GetTranslation("Hide") : GetTranslation("Show");
        /// <summary>
        /// True only when both stored values are non-empty. For example, Username 'a' with Password
        /// '   ' gives false, because the setter stored the password as an empty string.
        /// </summary>
        public bool SignInEnabled => !Username.IsNullOrEmpty() && !Password.IsNullOrEmpty();

        #endregion Properties

        #region Commands

        public ICommand CancelCommand { get; }
        public ICommand SignInWithFacebookCommand { get; }
        public ICommand SignInWithLinkedInCommand { get; }
        public ICommand SignInWithAppleCommand { get; }
        public ICommand SignInCommand { get; }
        public ICommand ShowHidePasswordCommand { get; }
        public ICommand SignUpCommand { get; }
        public ICommand ForgotPasswordCommand { get; }

        /// <summary>
        /// Closing with false lets the caller distinguish leaving the screen from a completed
        /// sign-in.
        /// </summary>
        private async Task DoCancel()
        {
            await CloseWithResult(false);
        }

        /// <summary>
        /// Loads web settings first, because the provider login receives them, then checks
        /// connectivity, then runs the injected SocialLogin. A successful login leads to user-info
        /// population and third-party authentication before OnSuccessfulSocialLogin. A cancel by
        /// the user only hides the spinner, and any other result shows a provider-specific error.
        /// Exceptions from any step go to HandleUnhandledServiceException.
        /// </summary>
        private async Task DoSocialSignIn(SocialProvider provider)
        {
            try
            {
                // The spinner text is the translated prefix followed directly by the enum name.
                // For LinkedIn, the translation is immediately followed by "LinkedIn", with no
                // separator added here.
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters($"{GetTranslation("AuthWithSocial")}{provider}"));

                var settingsResponse = await _webSettingsService.GetSettingsAsync();

                // Settings are checked before connectivity. An offline device that also fails to
                // load settings therefore sees the settings error, not the connectivity dialog.
                if (settingsResponse.Value == null)
                {
                    ProcessHUDService.HideDialog(dialogId);
                    await ShowDefaultInstabugErrorDialog(settingsResponse);
                    Logger.Error(settingsResponse.Error.Message);
                    return;
                }

                if (!_connectivityService.IsConnected)
                {
                    ProcessHUDService.HideDialog(dialogId);
                    await ShowErrorMessageDialog();
                    return;
                }

                // Exposes the pending login through SocialLoginTask for the duration of the await.
                // If SocialLogin was never assigned, this call throws and control lands in the
                // catch below.
                SocialLoginTask = this.SocialLogin(provider, settingsResponse.Value);

                var socialResponse = await SocialLoginTask;
                SocialLoginTask = null;

                if (socialResponse.IsSuccessful())
                {
                    // User info is built from the social response before authentication.
                    // OnSuccessfulSocialLogin saves that same object only if authentication
                    // succeeds.
                    var userInfo = await UserInfoHelper.PopulateUserInfo(_accountService, socialResponse, provider);

                    var azureResponse = await DataContext.AuthenticationService.AuthThirdParty(socialResponse, userInfo);

                    // The spinner is hidden first because EnsureMinimumPersonalInfo, reached
                    // through OnSuccessfulSocialLogin, shows its own spinner.
                    ProcessHUDService.HideDialog(dialogId);
                    await OnSuccessfulSocialLogin(socialResponse, userInfo, azureResponse);
                }
                else if (socialResponse.IsCancelledByUser())
                {
                    ProcessHUDService.HideDialog(dialogId);
                }
                else
                {
                    ProcessHUDService.HideDialog(dialogId);
                    await ShowSocialResponseErrorDialog(socialResponse, provider);
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Signs in, then loads five pieces of profile and settings data in parallel and validates
        /// them in a fixed order. It then stores user info, shows a confirmation screen and
        /// finishes through CompleteExpressSignIn. A failed sign-in stops before any profile call
        /// is made.
        /// </summary>
        private async Task DoSignIn()
        {
            try
            {
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("SigningIn")));

                var response = await _authenticationFacade.SignIn(Username, Password);
                if (!response.Succeed)
                {
                    ProcessHUDService.HideDialog(dialogId);
                    await HandleSignInFailed(response);
                    return;
                }

                // The five calls start without being awaited, so they run concurrently. Personal
                // information may come from cache, while sections are always fetched live.
                var personalInformationResponseTask = _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
                var credentialsUpdatedInfoTask = DataContext.ProfileService.GetCredentialsUpdatedInfo();
                var sectionsResultTask = _profileFacade.GetSections(CachedRequestMode.Live);
                var countrySeekingResultTask = _profileFacade.GetCountrySeekingWorkIn();
                var settingsResponseTask = _webSettingsService.GetFeatureSettingsAsync();

                // Task.WhenAll rethrows if any call throws, which sends control to the outer
                // catch. Once it returns every task has completed, so the .Result reads below do
                // not block.
                await Task.WhenAll(personalInformationResponseTask, credentialsUpdatedInfoTask, sectionsResultTask, countrySeekingResultTask, settingsResponseTask);

                var personalInformationResponse = personalInformationResponseTask.Result;
                var credentialsUpdatedInfo = credentialsUpdatedInfoTask.Result;
                var sectionsResult = sectionsResultTask.Result;
                var countrySeekingResult = countrySeekingResultTask.Result;
                var settingsResponse = settingsResponseTask.Result;

                // The helper hides the spinner and shows the error itself, so returning here
                // leaves nothing to clean up.
                if (!await CheckIfResponsesSucceedAndReport(dialogId, personalInformationResponse, credentialsUpdatedInfo, sectionsResult, countrySeekingResult, settingsResponse))
                {
                    return;
                }

                // Runs only after all five responses passed the checks, since it reads both the
                // personal information and the credentials values.
                await _accountService.UpdateUserInfo(await UserInfoHelper.PopulateUserInfo(_accountService, personalInformationResponse.Value, credentialsUpdatedInfo.Value));

                ProcessHUDService.HideDialog(dialogId);

                // The inner try keeps a failure in the confirmation screen or in closing from
                // skipping the settings fetch below. Failures earlier in the method go to the
                // outer catch instead.
                try
                {
                    await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(
                            ConfirmationViewParameters.ConfirmationViewRequestCode,
                            new ConfirmationViewParameters
                                { ConfirmationText = GetTranslation("SignedIn") });

                    await CompleteExpressSignIn();
                }
                catch (Exception e)
                {
                    await HandleUnhandledServiceException(e);
                }
                // Runs after CompleteExpressSignIn has asked the screen to close, and its result
                // is discarded.
                await DataContext.WebSettingsService.GetSettingsAsync();
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Loads the country list and keeps only supported countries, narrowing them further to the
        /// country mapped from the primary language passed in Prepare. It then opens the country
        /// screen with the login source and language. A true result closes this screen with true;
        /// false leaves it open.
        /// </summary>
        private async Task DoSignUp()
        {
            try
            {
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

                await this.ExecuteInCatchBlockWithErrorHandling(async () =>
                {
                    var response = await DataContext.LookupService.GetCountries(CachedRequestMode.Cached);

                    ProcessHUDService.HideDialog(dialogId);

                    // A null Value and a null Countries list both count as failure. The spinner
                    // was already hidden above, so only the error dialog remains.
                    if (response.Value?.Countries == null)
                    {
                        await ShowDefaultInstabugErrorDialog(response);
                        return;
                    }

                    var supportedCountries =
                        response.Value.Countries.Where(c => JobSearchConstants.SupportedCountryIds.Contains(c.Id));

                    // With a primary language, only countries whose id equals the code mapped from
                    // that language remain. If that code is not among the supported ids, the list
                    // passed on is empty.
                    if (_primaryLanguage != null)
                    {
                        supportedCountries = supportedCountries.Where(arg => arg.Id == UserPrimaryLanguageHelper.TransformUserPrimaryLanguangeToCountryCode(new UserPrimaryLanguage(_primaryLanguage.Value)));
                    }

                    var parameters = new CountrySeekingWorkInParameters(
                        LoginSource,
                        supportedCountries)
                    {
                        PrimaryLanguage = _primaryLanguage
                    };

                    var result =
                        await ShowViewModelWithResultAndCustomParameters<CountrySeekingWorkInViewModel, bool>(
                            CountrySeekingWorkInParameters.RequestCode, parameters);

                    // Only a true result records the office-apply sign-up event and closes the
                    // screen. A false result keeps the user here to pick another option.
                    if (result)
                    {
                        if (LoginSource == LoginSource.ApplyingToOffice)
                        {
                            Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.UserSignedUpDuringOfficeApply);
                        }

                        await CloseWithResult(result);
                    }
                });
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Fetches web settings and opens the password-reset URL taken from them through the native
        /// app service. When the response has neither success nor a value, nothing is opened.
        /// </summary>
        private async Task DoForgotPassword()
        {
            await this.ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                var response = await DataContext.WebSettingsService.GetSettingsAsync();

                if (response.Succeed || response.Value != null)
                {
                    await _nativeAppService.OpenUrl(response.Value.GetValue(SettingType.PasswordResetUrl));
                }
            });
        }

        /// <summary>
        /// Toggling goes through the ShowPassword setter, which also refreshes the button label.
        /// </summary>
        private void DoShowHidePassword()
        {
            ShowPassword = !ShowPassword;
        }

        #endregion Commands 

        /// <summary>
        /// Checks the responses in a fixed order and stops at the first failure, hiding the spinner
        /// and showing that response's error. Only one dialog appears even if several responses
        /// failed. The country response is judged by HasValue rather than Succeed. Returns true
        /// only when all five pass.
        /// </summary>
        private async Task<bool> CheckIfResponsesSucceedAndReport(string spinnerId,
            Response<MobileApi.Dto.Interfaces.ApplicationProfile.Profile.IPersonalInformation> personalInformationResponse,
            Response<MobileApi.Dto.Interfaces.ApplicationProfile.ICredentialsUpdatedInfo> credentialsUpdatedInfo,
            Response<MobileApi.Dto.Interfaces.ApplicationProfile.ISections> sectionsResult,
            Response<ICountry> countrySeekingResult,
            Response<IFeatureSettingResponse> settingsResponse)
        {
            if (!personalInformationResponse.Succeed)
            {
                ProcessHUDService.HideDialog(spinnerId);
                await ShowSignInErrorDialog(personalInformationResponse);
                return false;
            }

            if (!credentialsUpdatedInfo.Succeed)
            {
                ProcessHUDService.HideDialog(spinnerId);
                await ShowSignInErrorDialog(credentialsUpdatedInfo);
                return false;
            }

            if (!sectionsResult.Succeed)
            {
                ProcessHUDService.HideDialog(spinnerId);
                await ShowSignInErrorDialog(sectionsResult);
                return false;
            }

            if (!countrySeekingResult.HasValue)
            {
                ProcessHUDService.HideDialog(spinnerId);
                await ShowSignInErrorDialog(countrySeekingResult);
                return false;
            }

            if (!settingsResponse.Succeed)
            {
                ProcessHUDService.HideDialog(spinnerId);
                await ShowSignInErrorDialog(settingsResponse);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Final step shared by password and social sign-in. It records the office-apply login
        /// event when relevant, publishes refresh messages for messages and the
        /// unsubmitted-timecards badge, switches the distance unit, and closes with true. The
        /// returned value is whatever CloseWithResult reports.
        /// </summary>
        private async Task<bool> CompleteExpressSignIn()
        {
            if (LoginSource == LoginSource.ApplyingToOffice)
            {
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.UserLoggedInDuringOfficeApply);
            }

            MessengerService.Publish(new RefreshMessagesMessage(this));
            MessengerService.Publish(new RefreshUnsubmittedTimecardsBadgeMessage(this));

            SwitchDistanceUnit();

            return await CloseWithResult(true);
        }

        /// <summary>
        /// When third-party authentication succeeded, saves the user info and then requires
        /// EnsureMinimumPersonalInfo to pass. If that check fails, the session is logged out
        /// through Logout(false) and the screen stays open. A failed authentication only shows the
        /// error dialog.
        /// </summary>
        private async Task OnSuccessfulSocialLogin(
            SocialLoginResponse socialResponse,
            UserInfo userInfo,
            Response azureResponse
        )
        {
            if (azureResponse.Succeed)
            {
                await _accountService.UpdateUserInfo(userInfo);
                if (await EnsureMinimumPersonalInfo(socialResponse.Data))
                {
                    await CompleteExpressSignIn();
                }
                else
                {
                    await DataContext.AuthenticationService.Logout(false);
                }
            }
            else
            {
                await ShowDefaultInstabugErrorDialog(azureResponse);
            }
        }

        /// <summary>
        /// Returns false only when personal information cannot be loaded. If it loads but lacks the
        /// minimum fields, the confirm screen opens with the social login data. True is returned
        /// whatever that screen does, including when it throws and the exception is handled.
        /// </summary>
        private async Task<bool> EnsureMinimumPersonalInfo(
            SocialLoginData data
        )
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("ObtainingDetails")));
            var personalInformationResponse = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
            ProcessHUDService.HideDialog(spinnerId);

            if (!personalInformationResponse.Succeed)
            {
                await ShowDefaultInstabugErrorDialog(personalInformationResponse);
                return false;
            }

            if (!personalInformationResponse.Value.HasMinimumPersonalInfo())
            {
                try
                {
                    await ShowViewModelWithResult<ConfirmInformationViewModel, object>("ConfirmSignUp", data);
                }
                catch (Exception e)
                {
                    await HandleUnhandledServiceException(e);
                }
            }

            return true;
        }

        /// <summary>
        /// An Unauthorized status gets a dialog asking the user to check the username and password,
        /// with no error attached. Every other status goes through ShowSignInErrorDialog, which
        /// attaches the error and report data. Assumes response.Error is non-null.
        /// </summary>
        private async Task HandleSignInFailed(Response response)
        {
            if (response.Error.HttpStatusCode == HttpStatusCode.Unauthorized)
            {
                Logger.Error(response.Error.Message);

                var errorBuilder = new AsyncErrorDialogParametersBuilder()
                   .AddTitle(GetTranslation("UnableToSignIn"))
                   .AddMessage(GetTranslation("ConfirmTheUsernameAndPasswordAreEnteredCorrectly"));

                await ProcessHUDService.ShowDialogAsync(errorBuilder.Build());
            }
            else
            {
                await ShowSignInErrorDialog(response);
            }
        }

        /// <summary>
        /// Shown when social sign-in finds no connection. It builds an error carrying only a code
        /// and no message text, and shows it under the social-account title.
        /// </summary>
        private async Task ShowErrorMessageDialog()
        {
            var errorTitle = GetTranslation("UnableToSignInUsingYourSocialAccount");

            var error = new Error
            {
                ErrorMessage = new ErrorMessage
                {
                    Code = "418",
                }
            };

            var errorBuilder = new AsyncErrorDialogParametersBuilder()
                .AddTitle(errorTitle)
                .AddError(error);

            await ProcessHUDService.ShowDialogAsync(errorBuilder.Build());
        }

        /// <summary>
        /// Token-validity errors (not yet valid or expired) get a time-related message in a plain
        /// dismiss dialog. Any other error, and an empty one, gets the generic unknown-error
        /// dialog. Both paths log the message with the raw error text appended.
        /// </summary>
        private async Task ShowSocialResponseErrorDialog(SocialLoginResponse socialResponse, SocialProvider provider)
        {
            var error = socialResponse.Error;
            var errorTitle = GetTranslation("UnableToSignIn");
            var source = string.Empty;

            // Only Facebook and LinkedIn set a name. Apple, or any other provider, leaves source
            // empty, so the formatted message gets an empty name.
            switch (provider)
            {
                case SocialProvider.Facebook:
                    source = GetTranslation("Facebook");
                    break;
                case SocialProvider.LinkedIn:
                    source = GetTranslation("LinkedIn");
                    break;
            }

            var errorMessage = string.Empty;
            // A null or empty error skips the token check and falls through to the generic
            // message.
            if (!string.IsNullOrEmpty(error))
            {
                if (error.Contains(AuthenticationErrorCodes.SecurityTokenNotYetValid) || error.Contains(AuthenticationErrorCodes.SecurityTokenExpired))
                {
                    errorMessage = string.Format(GetTranslation("SocialLoginTimeErrorMessage"), source);
                    await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(errorTitle, errorMessage));
                    Logger.Error(errorMessage + " " + error);
                    return;
                }
            }

            errorMessage = string.Format(GetTranslation("UnableToSignInUsingYourSocialAccountUnknownError"), source);
            await ShowAsyncErrorDialog(errorTitle, errorMessage, error);
            Logger.Error(errorMessage + " " + error);
        }

        /// <summary>
        /// Wraps the raw error text in an Error marked InternalServerError so the dialog builder
        /// can attach it alongside the title and message.
        /// </summary>
        private async Task ShowAsyncErrorDialog(string title, string message, string error)
        {
            var dialogParams = new AsyncErrorDialogParametersBuilder()
                .AddTitle(title)
                .AddMessage(message)
                .AddError(new Error { Message = error, HttpStatusCode = HttpStatusCode.InternalServerError })
                .Build();

            await ProcessHUDService.ShowDialogAsync(dialogParams);
        }

        /// <summary>
        /// Logs the error message, then shows the standard sign-in failure dialog with the error
        /// and report data attached. The report data is built from the screen name. Assumes
        /// response.Error is non-null.
        /// </summary>
        private async Task ShowSignInErrorDialog(Response response)
        {
            Logger.Error(response.Error.Message);

            var errorBuilder = new AsyncErrorDialogParametersBuilder()
                .AddTitle(GetTranslation("UnableToSignIn"))
                .AddMessage(GetTranslation("WeAreUnableToSuccessfullyLogYouIn"));

            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

            errorBuilder.AddError(response.Error).AddInstabugErrorData(instabugErrorData);

            await ProcessHUDService.ShowDialogAsync(errorBuilder.Build());
        }


        /// <summary>
        /// Like ShowSignInErrorDialog, it attaches the error and report data built from the screen
        /// name. Unlike it, this sets no title or message and writes nothing to the log.
        /// </summary>
        private async Task ShowDefaultInstabugErrorDialog(Response response)
        {
            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

            var errorBuilder = new AsyncErrorDialogParametersBuilder()
                .AddError(response.Error)
                .AddInstabugErrorData(instabugErrorData);

            await ProcessHUDService.ShowDialogAsync(errorBuilder.Build());
        }
    }
}
