/*
 * Drives an account screen that works in one of several modes, chosen by the SetupAccountCode
 * passed to Prepare. In Setup mode it changes the password of an account stored on the device. In
 * the other modes it registers a new account from the personal details it received. Registration
 * runs as a resumable sequence: create the account, sign in, then save the profile. The progress
 * of that sequence is kept in CreateAccountProcess, so pressing OK again after a failure continues
 * from the step that failed rather than starting over. Field validation fills per-field
 * ValidationResult collections, and the error, validity and enablement properties are derived from
 * those collections and the entered values.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Core.Services.Data;
using Express.Messages;
using Serilog;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Configuration;
using Express.Services.Facade;
using Express.Models;
using Express.Services.Dialog.Parameters;
using Express.MobileApi.Dto.Parameters.Account;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Interfaces.Authentication;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.ViewModels.Profile.About;
using Express.Models.Authentication;
using Express.Models.Profile;
using Express.Presentation;
using Express.Configuration.AnalyticsConstants;

namespace Express.ViewModels.Profile
{
    // # AP.SCR.15, Create an account, Setup an account
    [ScreenName("Setup Account")]
    public class SetupAccountViewModel : BaseViewModel
    {
        /// <summary>
        /// Used by Initialize and SetupAccount to read the stored username and password, whose keys
        /// are derived from the device id.
        /// </summary>
        private readonly ISecureStoreService _secureStoreService;
        /// <summary>
        /// Supplies the device id that builds the secure-store keys; GetOrGenerateDeviceId is
        /// called wherever a key is needed.
        /// </summary>
        private readonly IDeviceIdService _deviceIdService;
        private readonly IAccountService _accountService;
        private readonly IProfileFacade _profileFacade;
        private readonly IAuthenticationFacade _authenticationFacade;
        /// <summary>
        /// Holds the screen mode. It decides the header and button texts, which branch DoNext
        /// takes, and how UpdateUserData closes the screen. Prepare is the only place that assigns
        /// it.
        /// </summary>
        private SetupAccountCode _setupAccountCode;

        /// <summary>
        /// Personal details gathered on earlier screens. CreateAccount builds the sign-up request
        /// from them, and UpdateUserData saves them once the user is signed in.
        /// </summary>
        private PersonalInformationParams _informationParams;
        /// <summary>
        /// The country that supplies CountryCode in the sign-up request.
        /// </summary>
        private ICountry _countrySeekingWorkIn;

        public SetupAccountViewModel(IDataContext dataContext, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService, ISecureStoreService secureStoreService, IDeviceIdService deviceIdService, IAuthenticationFacade authenticationFacade, IProfileFacade profileFacade, IAccountService accountService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _secureStoreService = secureStoreService;
            _deviceIdService = deviceIdService;
            _accountService = accountService;

            _authenticationFacade = authenticationFacade;
            // Both facades get this view model's DataContext, so their calls share the same data
            // services as the direct DataContext calls below.
            _authenticationFacade.DataContext = DataContext;

            _profileFacade = profileFacade;
            _profileFacade.DataContext = DataContext;

            GoBackCommand = new MvxCommand(GoBack);
            AgreeToEulaCommand = new MvxCommand(DoAgreeToEula);
            ShowEulaCommand = new MvxAsyncCommand(DoShowEulaAsync);
            OkCommand = new MvxAsyncCommand(DoNext);
            ShowHidePasswordCommand = new MvxCommand(DoShowHidePassword);
            ShowHideConfirmPasswordCommand = new MvxCommand(DoShowHideConfirmPassword);

            // The collections start empty, so every Error property is null and every IsValid
            // property is true until the first validation runs.
            UsernameValidationResults = new MvxObservableCollection<ValidationResult>();
            PasswordValidationResults = new MvxObservableCollection<ValidationResult>();
            ConfirmValidationResults = new MvxObservableCollection<ValidationResult>();

            // This runs in the constructor, before Prepare has set _setupAccountCode, so the check
            // sees the field's default enum value.
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                if (CreateAccountProcess.CreateAccountProcessStatus.Equals(null) || CreateAccountProcess.CreateAccountProcessStatus.Equals(CreateAccountProcessStatus.Start))
                {
                    // Clears any leftover status and password so that a new run begins at the
                    // Start step.
                    CreateAccountProcess.ResetCreateAccountProcess();
                }
            }

            ValidateUsernameCommand = new MvxCommand(ValidateUsername);
            ValidatePasswordCommand = new MvxCommand(ValidatePassword);
            ValidateConfirmPasswordCommand = new MvxCommand(ValidateConfirmPassword);
        }

        /// <summary>
        /// Each time the screen becomes active, a half-finished registration puts its saved
        /// password back into both password fields. This lets a retry sign in with the credentials
        /// that were actually registered.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            if (IfCreateAccountProcessIsStarted())
            {
                Password = CreateAccountProcess.Password;
                ConfirmPassword = CreateAccountProcess.Password;
            }
        }

        /// <summary>
        /// The process counts as started when it has moved past Start and a password is stored.
        /// CreateAccount stores that password at the same moment it moves the status to
        /// AccountCreated.
        /// </summary>
        private bool IfCreateAccountProcessIsStarted()
        {
            return !CreateAccountProcess.CreateAccountProcessStatus.Equals(CreateAccountProcessStatus.Start) && !CreateAccountProcess.Password.IsNullOrEmpty();
        }

        /// <summary>
        /// Any argument that is not a SetupAccountParameters is ignored, and the fields keep their
        /// defaults. The username is pre-filled from the e-mail in the personal details, and a null
        /// details object leaves it null.
        /// </summary>
        public override void Prepare(object parameters)
        {
            SetupAccountParameters setupAccountParameters = parameters as SetupAccountParameters;
            if (setupAccountParameters != null)
            {
                _setupAccountCode = setupAccountParameters.AccountCode;
                _informationParams = setupAccountParameters.PersonalInformation;
                _countrySeekingWorkIn = setupAccountParameters.CountrySeekingWorkIn;
                Username = _informationParams?.Email;
            }
        }

        /// <summary>
        /// The text keys are chosen by mode: Setup shows the "CreateAnAccount" text, and every
        /// other mode shows "SetupYourAccount".
        /// </summary>
        public string HeaderText => _setupAccountCode.Equals(SetupAccountCode.Setup) ? GetTranslation("CreateAnAccount") : GetTranslation("SetupYourAccount");

        public string DescriptionText => GetTranslation("CreateAccountDescription");

        public string UsernameLabelText => GetTranslation("EmailLogin");

        public string PasswordLabelText => GetTranslation("Password");

        public string ConfirmPasswordLabelText => GetTranslation("Confirm") + " " + GetTranslation("Password");

        public string AgreeToEulaLabelText => GetTranslation("ByProceedingYouAgreeToThe");

        public string ShowEulaButtonTitle => GetTranslation("EULA");

        public string CreateAccountButtonTitle => _setupAccountCode.Equals(SetupAccountCode.Setup) ? GetTranslation("CreateAccount") : GetTranslation("SetupAccount");

        public string CancelText => GetTranslation("Cancel");

        public ICommand GoBackCommand { get; private set; }

        public ICommand OkCommand { get; private set; }
        
        /// <summary>
        /// This is false only in Create mode with a started process. Example: Create mode after
        /// CreateAccount succeeded but sign-in failed gives false; Setup mode always gives true.
        /// </summary>
        public bool DisableFieldBecauseOfCreatingAccountProcess => !_setupAccountCode.Equals(SetupAccountCode.Create) || !IfCreateAccountProcessIsStarted();

        private string _username;
        public string Username
        {
            get
            {
                return _username;
            }
			set
			{
                // Whitespace at either end is removed before storing. The enable state is
                // refreshed because SetupAccountEnabled depends on this field.
                _username = value?.Trim();
				RaisePropertyChanged(() => Username);
                RaisePropertyChanged(() => SetupAccountEnabled);
			}
        }

        public ICommand ValidateUsernameCommand { get; set; }
        private void ValidateUsername()
        {
            // Null is validated as an empty string, so the "required" rule fails and an error
            // message is shown instead of an exception being thrown.
            UsernameValidationResults = ValidateUsername(Username ?? "");
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                // Trimmed the same way as Username, so leading or trailing spaces never become
                // part of the password that is sent.
                _password = value?.Trim();
                RaisePropertyChanged(() => Password);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ValidatePasswordCommand { get; set; }
        private void ValidatePassword()
        {
            // Null becomes an empty string here. Regex.Match inside ValidatePassword would throw
            // on null.
            PasswordValidationResults = ValidatePassword(Password ?? "");
        }

        private string _confirmPassword;
        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }

            set
            {
                // Trimmed so it compares equal to the trimmed Password in ValidateConfirmPassword.
                _confirmPassword = value?.Trim();
                RaisePropertyChanged(() => ConfirmPassword);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ValidateConfirmPasswordCommand { get; set; }
        private void ValidateConfirmPassword()
        {
            ConfirmValidationResults = ValidateConfirmPassword(ConfirmPassword ?? "");
        }

        private MvxObservableCollection<ValidationResult> _usernameValidationResults;
        public MvxObservableCollection<ValidationResult> UsernameValidationResults
        {
            get
            {
                return _usernameValidationResults;
            }
            // The setter replaces the whole collection and then raises the dependent error and
            // validity properties, because those are computed from it.
            private set
            {
                _usernameValidationResults = value;
                RaisePropertyChanged(() => UsernameValidationResults);
                RaisePropertyChanged(() => UsernameError);
                RaisePropertyChanged(() => IsUsernameValid);
            }
        }

        private MvxObservableCollection<ValidationResult> _passwordValidationResults;
        public MvxObservableCollection<ValidationResult> PasswordValidationResults
        {
            get
            {
                return _passwordValidationResults;
            }
            private set
            {
                _passwordValidationResults = value;
                RaisePropertyChanged(() => PasswordValidationResults);
                RaisePropertyChanged(() => PasswordError);
                RaisePropertyChanged(() => IsPasswordValid);
            }
        }

        private MvxObservableCollection<ValidationResult> _confirmValidationResults;
        public MvxObservableCollection<ValidationResult> ConfirmValidationResults
        {
            get
            {
                return _confirmValidationResults;
            }
            private set
            {
                _confirmValidationResults = value;
                RaisePropertyChanged(() => ConfirmValidationResults);
                RaisePropertyChanged(() => ConfirmPasswordError);
                RaisePropertyChanged(() => IsConfirmPasswordValid);
            }
        }

        /// <summary>
        /// Checks only for null or empty. A field holding only spaces cannot reach this state,
        /// because the setters trim it to empty.
        /// </summary>
        private bool IsUsernameEmpty()
        {
            return Username.IsNullOrEmpty();
        }

        private bool IsPasswordEmpty()
        {
            return Password.IsNullOrEmpty();
        }

        private bool IsConfirmPasswordEmpty()
        {
            return ConfirmPassword.IsNullOrEmpty();
        }

        /// <summary>
        /// Governs whether the OK button is enabled: all three fields must be non-empty and the
        /// EULA accepted. Format rules are not checked here; ValidateFields checks them when OK is
        /// pressed.
        /// </summary>
        public bool SetupAccountEnabled => !IsUsernameEmpty() && !IsPasswordEmpty() && !IsConfirmPasswordEmpty() && AgreeToEula;

        public ICommand AgreeToEulaCommand { get; private set; }

        /// <summary>
        /// Toggles acceptance. The setter refreshes SetupAccountEnabled, and FieldsAreValid also
        /// reads this flag.
        /// </summary>
        private void DoAgreeToEula() => AgreeToEula = !AgreeToEula;
        private bool _agreeToEula;
        public bool AgreeToEula
        {
            get
            {
                return _agreeToEula;
            }
            set
            {
                _agreeToEula = value;
                RaisePropertyChanged(() => AgreeToEula);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ShowEulaCommand { get; private set; }
        private async Task DoShowEulaAsync()
        {
            // Asks the presenter to show the EULA screen modally.
            var parameters = new MvxBundle(new System.Collections.Generic.Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Modal } });
            var eulaViewParameters = new EulaViewParameters { ViewType = EulaViewType.EulaViewSetupAccount };
            // Waits until the EULA screen closes and returns a nullable bool under the
            // "EulaRequestCode" request code.
            var result = await ShowViewModelWithResult<EulaViewModel, bool?>("EulaRequestCode", eulaViewParameters, parameters);

            // A null result, such as a dismissal that returned nothing, leaves the current
            // acceptance unchanged. True or false overwrites it.
            if (result.HasValue)
            {
                AgreeToEula = result.Value;
            }
        }

        /// <summary>
        /// Joins the messages of the failed rules with newlines, and gives null when no rule
        /// failed. Example: an empty password fails both password rules, so PasswordError holds two
        /// lines.
        /// </summary>
        public string UsernameError => UsernameValidationResults.Any(r => !r.IsValid) ? string.Join("\n", UsernameValidationResults.Where(r => !r.IsValid).Select(r => r.Message)) : null;

        public string PasswordError => PasswordValidationResults.Any(r => !r.IsValid) ? string.Join("\n", PasswordValidationResults.Where(r => !r.IsValid).Select(r => r.Message)) : null;

        public string ConfirmPasswordError => ConfirmValidationResults.Any(r => !r.IsValid) ? string.Join("\n", ConfirmValidationResults.Where(r => !r.IsValid).Select(r => r.Message)) : null;

        /// <summary>
        /// Valid means no failed rule. An empty collection, before any validation has run,
        /// therefore counts as valid.
        /// </summary>
        public bool IsUsernameValid => this.UsernameError == null;

        public bool IsPasswordValid => this.PasswordError == null;

        public bool IsConfirmPasswordValid => this.ConfirmPasswordError == null;

        /// <summary>
        /// The username field is always shown read-only and optional. It is filled from Prepare or
        /// from the secure store, not typed by the user.
        /// </summary>
        public bool IsUsernameEnabled => false;

        public bool IsUsernameRequired => false;

        public bool IsPasswordRequired => true;

        public bool IsConfirmPasswordRequired => true;

        /// <summary>
        /// Unlike SetupAccountEnabled, this checks rule results, not emptiness. It also demands
        /// EULA acceptance, so accepted fields still fail without it.
        /// </summary>
        public bool FieldsAreValid => AgreeToEula
                                      && UsernameValidationResults.All(r => r.IsValid)
                                      && PasswordValidationResults.All(r => r.IsValid)
                                      && ConfirmValidationResults.All(r => r.IsValid);

        public override async Task Initialize()
        {
            await base.Initialize();
            // In MvvmCross, Initialize runs after Prepare, so in Setup mode the stored username
            // replaces the e-mail set in Prepare.
            var deviceId = _deviceIdService.GetOrGenerateDeviceId();
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                // Writes the backing field directly, so no property-changed notification is raised
                // for Username here.
                _username = _secureStoreService.GetString(SecureStoreConstants.UsernameBasedOn(deviceId));
            }
            // Both password fields are cleared through their backing fields, without
            // notifications.
            _password = string.Empty;
            _confirmPassword = string.Empty;
        }

        private MvxObservableCollection<ValidationResult> ValidatePassword(string password)
        {
            MvxObservableCollection<ValidationResult> validations = new MvxObservableCollection<ValidationResult>();
            validations.Add(new ValidationResult() { Message = GetTranslation("ValidationPasswordRequired"), IsValid = !string.IsNullOrWhiteSpace(password) });
            // The second rule must match ValidationConfiguration.ValidPasswordPattern. Its message
            // is filled with the configured minimum and maximum lengths.
            validations.Add(new ValidationResult() { Message = string.Format(GetTranslation("ValidationPasswordLength"), ValidationConfiguration.PasswordPatternMinLength, ValidationConfiguration.PasswordPatternMaxLength), IsValid = Regex.Match(password, ValidationConfiguration.ValidPasswordPattern).Success });

            return validations;
        }

        private MvxObservableCollection<ValidationResult> ValidateConfirmPassword(string confirmPassword)
        {
            MvxObservableCollection<ValidationResult> validations = new MvxObservableCollection<ValidationResult>();
            validations.Add(new ValidationResult() { Message = GetTranslation("ValidationConfirmPasswordRequired"), IsValid = !string.IsNullOrWhiteSpace(confirmPassword) });
            // Compares exactly and case-sensitively against the current, trimmed Password. If
            // Password is null the comparison fails.
            validations.Add(new ValidationResult() { Message = GetTranslation("ValidationConfirmPasswordNotMatch"), IsValid = confirmPassword.Equals(Password) });
            return validations;
        }

        private MvxObservableCollection<ValidationResult> ValidateUsername(string username)
        {
            // The username has one rule, non-blank. Its format is not checked.
            MvxObservableCollection<ValidationResult> validations = new MvxObservableCollection<ValidationResult>();

            validations.Add(new ValidationResult() { Message = GetTranslation("ValidationUserNameRequired"), IsValid = !string.IsNullOrWhiteSpace(username) });
            return validations;
        }

        internal bool ValidateFields()
        {
            // Each assignment runs a private setter that already raises its own notifications. The
            // explicit raises below repeat them for the three collections.
            UsernameValidationResults = ValidateUsername(this.Username ?? string.Empty);
            PasswordValidationResults = ValidatePassword(this.Password ?? string.Empty);
            ConfirmValidationResults = ValidateConfirmPassword(this.ConfirmPassword ?? string.Empty);

            RaisePropertyChanged(() => UsernameValidationResults);
            RaisePropertyChanged(() => PasswordValidationResults);
            RaisePropertyChanged(() => ConfirmValidationResults);

            // The result decides whether DoNext goes on. It is false if any rule failed or the
            // EULA is not accepted.
            return this.FieldsAreValid;
        }

        public async Task DoNext()
        {
            // Validation results are published before this early return, so a failed press shows
            // the field errors and does nothing else.
            if (!ValidateFields()) return;
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                // SetupAccount shows its own dialogs and closes the screen itself. The tracking
                // call afterwards reports the social provider of the account that
                // GetCurrentAccount returns.
                await SetupAccount();
                UserInfo userInfo = await _accountService.GetCurrentAccount();
                Tracker.TrackUserFlow(UserFlowAction.AccountCreated, Enum.GetName(typeof(SocialProvider), userInfo.SocialProvider));
            }
            else
            {
                // The status records how far a previous press got, and each case resumes at the
                // next unfinished step. Example: if sign-in failed after the account was created,
                // the status is AccountCreated and this press only signs in again.
                switch (CreateAccountProcess.CreateAccountProcessStatus)
                {
                    case CreateAccountProcessStatus.Start:
                        // On success, CreateAccount goes straight on to sign-in and the profile
                        // save, so a single press can finish the whole sequence.
                        await CreateAccount();
                        Tracker.TrackUserFlow(UserFlowAction.AccountCreated, "Sign in");
                        break;

                    case CreateAccountProcessStatus.AccountCreated:
                        await SignIn(Username, Password);
                        break;

                    case CreateAccountProcessStatus.SignedIn:
                        // The user is signed in but the profile save failed earlier, so only the
                        // save is retried.
                        await UpdateUserData();
                        break;

                    default:
                        break;
                }
            }
        }

        private void GoBack()
        {
            // Reports false under the setup request code to whichever screen opened this one.
            CloseWithResult(this, SetupAccountParameters.RequestCode, false);
        }

        public async Task SetupAccount()
        {
            // The spinner id is kept so that the finally block can hide this exact overlay.
            var overlayId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
            Response response;
            try
            {
                var deviceId = _deviceIdService.GetOrGenerateDeviceId();
                var username = _secureStoreService.GetString(SecureStoreConstants.UsernameBasedOn(deviceId));
                // The password kept in the secure store for this device is sent as the current
                // password, and the typed Password as the new one.
                var password = _secureStoreService.GetString(SecureStoreConstants.PasswordBasedOn(deviceId));

                UpdateAccountParams2 parameters = new UpdateAccountParams2
                {
                    NewPassword = Password,
                    Password = password
                };

                // An exception here escapes SetupAccount after the finally block hides the
                // spinner. The failure dialogs below are shown only for a response that reports
                // failure.
                response = await DataContext.AuthenticationService.ExpressAccountUpdate(parameters, Username);
            }
            finally
            {
                // Runs before any result dialog, so the spinner is never left behind a
                // confirmation or error dialog.
                ProcessHUDService.HideDialog(overlayId);
            }
            if (response.Succeed)
            {
                string requestCode = ConfirmationViewParameters.ConfirmationViewRequestCode;
                ConfirmationViewParameters confirmationViewParameters = new ConfirmationViewParameters { ConfirmationText = GetTranslation("YouveCreatedAnAccount") };

                // Waits until the confirmation screen closes, then closes this screen with true.
                await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(requestCode, confirmationViewParameters);

                Tracker.TrackUserFlow(UserFlowAction.AccountCreation);

                CloseWithResult(this, SetupAccountParameters.RequestCode, true);
            }
            else
            {
                // A taken username gets its own titled dialog. Any other error shows the generic
                // error dialog with error-report data built from the screen name.
                if (response.Error?.ErrorMessage?.Code == ExpressErrorCodes.UsernameTaken)
                {
                    var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("GivenUsernameIsAlreadyTaken"));

                    await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                }
                else
                {
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                    var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddError(response.Error)
                        .AddInstabugErrorData(instabugErrorData);

                    await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                }

                // After the error dialog, Setup mode closes the screen with false. Other modes
                // leave it open.
                if (_setupAccountCode.Equals(SetupAccountCode.Setup))
                {
                    CloseWithResult(this, SetupAccountParameters.RequestCode, false);
                }
            }
        }

        private async Task CreateAccount()
        {
            // Starts as null so the finally block can hide the overlay even when ShowDialog was
            // never reached.
            string overlayId = null;
            try
            {
                overlayId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount")));

                // FirstName and LastName are trimmed without null checks. A null value, or missing
                // personal details, throws inside the try and is handled by
                // HandleUnhandledServiceException.
                CreateAccountExplicitParams2 signUpParams = new CreateAccountExplicitParams2
                {
                    FirstName = _informationParams.FirstName.Trim(),
                    LastName = _informationParams.LastName.Trim(),
                    Email = _informationParams.Email?.Trim(),
                    Phone = _informationParams.CellPhone?.Replace("-", string.Empty), // mod the _informationParams.CellPhone has its special display format, and with "-", it's not necessary "-" when it's sent back.
                    Username = _informationParams.Email?.Trim(),
                    Password = Password,
                    CountryCode = _countrySeekingWorkIn.Id
                };
                // Registers the account under the e-mail as username, with the typed password and
                // the country's id.
                Response response = await _authenticationFacade.CreateAccountWithUserName(signUpParams);

                if (response.Succeed)
                {
                    // Status and password are saved before sign-in. If sign-in fails, the next OK
                    // press resumes at AccountCreated, and OnActivated can restore the password.
                    CreateAccountProcess.CreateAccountProcessStatus = CreateAccountProcessStatus.AccountCreated;
                    CreateAccountProcess.Password = signUpParams.Password;

                    // The overlay id is passed on so sign-in and the profile save reuse this
                    // spinner instead of stacking a new one.
                    await SignIn(signUpParams.Username, CreateAccountProcess.Password, overlayId);
                    Tracker.TrackUserFlow(UserFlowAction.AccountCreation);
                }
                else
                {
                    // Hidden before the error dialog so the dialog is not covered. The status
                    // stays at Start, so the next press tries creation again.
                    ProcessHUDService.HideDialog(overlayId);
                    if (response.Error?.ErrorMessage?.Code == ExpressErrorCodes.UsernameTaken)
                    {
                        var dialogParameters = new AsyncTitleMessageDismissDialogParameters(GetTranslation("GivenUsernameIsAlreadyTaken"), GetTranslation("GivenUsernameIsAlreadyTakenMessage"));
                        await ProcessHUDService.ShowDialogAsync(dialogParameters);
                    }
                    else
                    {
                        var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                        var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                            .AddError(response.Error)
                            .AddInstabugErrorData(instabugErrorData);

                        await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from building the request or from any later step are sent to the base
                // handler instead of escaping the command.
                await HandleUnhandledServiceException(exception);
            }
            finally
            {
                // HideDialog and SwitchDistanceUnit run after every outcome, success, failure
                // response or exception. This HideDialog may repeat a hide that already happened
                // in the failure branch.
                ProcessHUDService.HideDialog(overlayId);
                SwitchDistanceUnit();
            }
        }

        /// <summary>
        /// When called from SignIn, it receives the spinner that is already showing. When called
        /// directly from DoNext, it shows its own.
        /// </summary>
        private async Task UpdateUserData(string dialogId = null)
        {
            try
            {
                if (dialogId == null)
                {
                    dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount")));
                }

                // Saves the personal details that were passed in through Prepare for the account
                // that is now signed in.
                Response dataResponse = await DataContext.ProfileService.SavePersonalInformation(_informationParams);

                ProcessHUDService.HideDialog(dialogId);

                if (dataResponse.Succeed)
                {
                    // A successful save ends the sequence, so the shared status and stored
                    // password are cleared before anything is shown.
                    CreateAccountProcess.ResetCreateAccountProcess();

                    var requestCode = ConfirmationViewParameters.ConfirmationViewRequestCode;
                    var confirmationViewParameters = new ConfirmationViewParameters { ConfirmationText = GetTranslation("YouveCreatedAnAccount") };
                    await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(requestCode, confirmationViewParameters);

                    // When the screen was opened to apply for a job, it returns true to its
                    // caller. Otherwise the profile screen is told to refresh, and the whole modal
                    // flow is closed.
                    if (_setupAccountCode == SetupAccountCode.ApplyForJob)
                    {
                        CloseWithResult(this, SetupAccountParameters.RequestCode, true);
                    }
                    else
                    {
                        MessengerService.Publish(new ForceUpdateMessage<ProfileViewModel>(this));

                        // Closing the view model stack until the profile view model
                        CloseModalFlow();
                    }
                }
                else
                {
                    // The status stays SignedIn, so the next OK press retries only this save.
                    await ProcessNotFinished(dataResponse.Error);
                }
            }
            finally
            {
                // The spinner was already hidden after the save call; this call also covers an
                // exception thrown before that point.
                ProcessHUDService.HideDialog(dialogId);
            }
        }

        private async Task SignIn(string username, string password, string dialogId = null)
        {
            // An id passed in reuses the caller's spinner; null shows a new one.
            var overlayId = dialogId ?? ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount")));

            // The boolean argument is passed to the facade as given. A successful response means
            // the new account is signed in.
            Response<ITokenModel> tokenModelResponse = await _authenticationFacade.SignIn(username, password, false);

            if (tokenModelResponse.Succeed)
            {
                // Set before the profile data is fetched, so any later failure resumes at the
                // profile-save step, not at sign-in.
                CreateAccountProcess.CreateAccountProcessStatus = CreateAccountProcessStatus.SignedIn;

                // A failed fetch hides the spinner and shows an error dialog, but execution
                // continues to the next fetch.
                var personalInformationResponse = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
                if (!personalInformationResponse.Succeed)
                {
                    Logger.Error(personalInformationResponse.Error.Message);
                    ProcessHUDService.HideDialog(overlayId);
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), personalInformationResponse.Error);

                    var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddError(personalInformationResponse.Error)
                        .AddInstabugErrorData(instabugErrorData);

                    await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                }

                // Same pattern as above, for the credentials info: the error is logged and shown,
                // then the flow continues.
                var credentialsUpdatedInfo = await DataContext.ProfileService.GetCredentialsUpdatedInfo();
                if (!credentialsUpdatedInfo.Succeed)
                {
                    Logger.Error(credentialsUpdatedInfo.Error.Message);
                    ProcessHUDService.HideDialog(overlayId);
                    var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), credentialsUpdatedInfo.Error);

                    var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                        .AddError(credentialsUpdatedInfo.Error)
                        .AddInstabugErrorData(instabugErrorData);

                    await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                }

                // The user info is rebuilt from both responses' values and stored through the
                // account service, before the profile is saved.
                await _accountService.UpdateUserInfo(await UserInfoHelper.PopulateUserInfo(_accountService, personalInformationResponse.Value, credentialsUpdatedInfo.Value));

                await UpdateUserData(overlayId);
            }
            else
            {
                // A failed sign-in leaves the status unchanged. After CreateAccount that status is
                // AccountCreated, so the next press retries only the sign-in.
                ProcessHUDService.HideDialog(overlayId);
                await ProcessNotFinished(tokenModelResponse.Error);
            }
        }

        private async Task ProcessNotFinished(Error error)
        {
            // Tells bound views to re-read DisableFieldBecauseOfCreatingAccountProcess, which now
            // reflects the partly finished sequence.
            RaisePropertyChanged(nameof(ProcessNotFinished));
            RaisePropertyChanged(() => DisableFieldBecauseOfCreatingAccountProcess);

            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), error);

            var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                .AddError(error)
                .AddInstabugErrorData(instabugErrorData);

            await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());

            // Logging runs after the dialog closes. If reading or logging the message throws, the
            // exception text is logged instead, so the caller never sees that failure.
            try
            {
                Logger.Error(error.Message);
            }
            catch (Exception exception)
            {
                Logger.Error(exception.ToString());
            }
        }

        private void CompleteExpressSignIn()
        {
            CloseWithResult(this, SetupAccountParameters.RequestCode, true);
        }

        public ICommand ShowHidePasswordCommand { get; private set; }

        public ICommand ShowHideConfirmPasswordCommand { get; private set; }

        private bool _showPassword;
        public bool ShowPassword
        {
            get
            {
                return this._showPassword;
            }
            set
            {
                // Raises the button label as well, so its Hide or Show text follows the flag.
                _showPassword = value;
                RaisePropertyChanged(() => ShowPassword);
                RaisePropertyChanged(() => ShowHidePasswordButtonLabel);
            }
        }

        public string ShowHidePasswordButtonLabel => this.ShowPassword ? GetTranslation("Hide") : GetTranslation("Show");

        private bool _showConfirmPassword;
        public bool ShowConfirmPassword
        {
            get
            {
                return this._showConfirmPassword;
            }
            set
            {
                _showConfirmPassword = value;
                RaisePropertyChanged(() => ShowConfirmPassword);
                RaisePropertyChanged(() => ShowHideConfirmPasswordButtonLabel);
            }
        }

        public string ShowHideConfirmPasswordButtonLabel => this.ShowConfirmPassword ? GetTranslation("Hide") : GetTranslation("Show");

        /// <summary>
        /// Each command flips only its own visibility flag. The password and confirmation fields
        /// toggle independently.
        /// </summary>
        private void DoShowHidePassword() => ShowPassword = !ShowPassword;

        private void DoShowHideConfirmPassword() => ShowConfirmPassword = !ShowConfirmPassword;
    }
}
