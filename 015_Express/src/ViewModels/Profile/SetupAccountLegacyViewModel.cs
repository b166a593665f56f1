/*
 * Drives a screen where the user picks a username and password, either to change the credentials
 * of the account already stored for this device (Setup mode) or to create a new account from
 * personal information handed in by an earlier screen. Prepare stores the mode, personal
 * information and country, and Initialize then prefills the username from secure storage in Setup
 * mode. Setters trim input and refresh whether the submit button is enabled, and validation
 * commands fill per-field result collections whose failed messages become error text. DoNext
 * validates every field, then either updates the stored account or moves the shared
 * CreateAccountProcess state through create, sign-in and personal-information save, resuming at
 * the last step that succeeded. The outcome reaches the caller by closing with the request code
 * and a bool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Messages;
using Express.Models;
using Express.Models.Authentication;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.Account;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Presentation;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.ViewModels.Profile.About;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Serilog;

namespace Express.ViewModels.Profile
{
    [ScreenName("Setup Account")]
    public class SetupAccountLegacyViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the username and password saved for this device, keyed by the device id;
        /// Initialize and SetupAccount read from it.
        /// </summary>
        private readonly ISecureStoreService _secureStoreService;
        private readonly IDeviceIdService _deviceIdService;
        private readonly IAccountService _accountService;

        private readonly IProfileFacade _profileFacade;
        private readonly IAuthenticationFacade _authenticationFacade;
        /// <summary>
        /// Mode set by Prepare. Setup updates the stored account; any other value goes through the
        /// create flow in DoNext; ApplyForJob also decides how UpdateUserData closes the screen.
        /// </summary>
        private SetupAccountCode _setupAccountCode;
        /// <summary>
        /// Personal details from the previous screen. CreateAccount trims FirstName and LastName
        /// without a null check, so both must be set; UpdateUserData saves the whole object
        /// unchanged.
        /// </summary>
        private PersonalInformationParams _informationParams;
        /// <summary>
        /// Only its Id is used, as the CountryCode of a new account.
        /// </summary>
        private ICountry _countrySeekingWorkIn;
        /// <summary>
        /// Backing fields hold trimmed values; Initialize writes them directly, so no change
        /// notification is raised for those writes.
        /// </summary>
        private string _username;
        private string _password;
        private string _confirmPassword;

        public SetupAccountLegacyViewModel(IDataContext dataContext,
                                           ILogger logger,
                                           IAnalyticsService tracker,
                                           ISettingsService settingsService,
                                           IParameterService parameterService,                                           
                                           IProcessHUDService processHUDService,
                                           IMvxNavigationService navigationService,
                                           ISecureStoreService secureStoreService,
                                           IDeviceIdService deviceIdService,
                                           IAuthenticationFacade authenticationFacade,
                                           IProfileFacade profileFacade,
                                           IAccountService accountService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _secureStoreService = secureStoreService;
            _deviceIdService = deviceIdService;
            _accountService = accountService;
            _authenticationFacade = authenticationFacade;
            // Both facades are given this view model's DataContext so that their calls and the
            // direct DataContext calls below work on the same context.
            _authenticationFacade.DataContext = DataContext;

            _profileFacade = profileFacade;
            _profileFacade.DataContext = DataContext;

            GoBackCommand = new MvxCommand(GoBack);
            AgreeToEulaCommand = new MvxCommand(DoAgreeToEula);
            ShowEulaCommand = new MvxAsyncCommand(DoShowEulaAsync);
            OkCommand = new MvxAsyncCommand(DoNext);

            ShowHidePasswordCommand = new MvxCommand(DoShowHidePassword);
            ShowHideConfirmPasswordCommand = new MvxCommand(DoShowHideConfirmPassword);
            
            // Start with empty collections so the error getters and FieldsAreValid can enumerate
            // them before any validation runs; on an empty collection Any is false and All is
            // true, so no error shows.
            UsernameValidationResults = new MvxObservableCollection<ValidationResult>();
            PasswordValidationResults = new MvxObservableCollection<ValidationResult>();
            ConfirmValidationResults = new MvxObservableCollection<ValidationResult>();

            // The shared process is reset only when the mode is Setup and the status is null or
            // Start; a create attempt that has moved past Start keeps its state.
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                if (CreateAccountProcess.CreateAccountProcessStatus.Equals(null) || CreateAccountProcess.CreateAccountProcessStatus.Equals(CreateAccountProcessStatus.Start))
                {
                    CreateAccountProcess.ResetCreateAccountProcess();
                }
            }

            ValidateUsernameCommand = new MvxCommand(ValidateUsername);
            ValidatePasswordCommand = new MvxCommand(ValidatePassword);
            ValidateConfirmPasswordCommand = new MvxCommand(ValidateConfirmPassword);
        }

        /// <summary>
        /// When a create attempt is under way, restores its saved credentials into the fields, so a
        /// user returning after a failed sign-in or save sees the same values. ConfirmPassword is
        /// filled from the saved password, so the two match.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            if (IfCreateAccountProcessIsStarted())
            {
                Username = CreateAccountProcess.UserName;
                Password = CreateAccountProcess.Password;
                ConfirmPassword = CreateAccountProcess.Password;
            }
        }

        /// <summary>
        /// True only when the shared status has moved past Start and both the saved username and
        /// password are non-empty.
        /// </summary>
        private bool IfCreateAccountProcessIsStarted()
        {
            return !CreateAccountProcess.CreateAccountProcessStatus.Equals(CreateAccountProcessStatus.Start) &&
                   !CreateAccountProcess.UserName.IsNullOrEmpty() &&
                   !CreateAccountProcess.Password.IsNullOrEmpty();
        }

        /// <summary>
        /// Any other parameter type is ignored, and the mode and inputs keep their default values.
        /// </summary>
        public override void Prepare(object parameters)
        {
            if (parameters is SetupAccountParameters adapter)
            {
                _setupAccountCode = adapter.AccountCode;
                _informationParams = adapter.PersonalInformation;
                _countrySeekingWorkIn = adapter.CountrySeekingWorkIn;
            }
        }

        public string HeaderText
        {
            get
            {
                if (_setupAccountCode.Equals(SetupAccountCode.Setup))
                {
                    return GetTranslation("CreateAnAccount");
                }
                else
                {
                    return GetTranslation("SetupYourAccount");
                }
            }
        }

        public string DescriptionText => GetTranslation("CreateAccountDescription");
        public string UsernameLabelText => GetTranslation("ExpressUsername");
        public string PasswordLabelText => GetTranslation("Password");
        /// <summary>
        /// Two translations joined with a space rather than one combined key.
        /// </summary>
        public string ConfirmPasswordLabelText => GetTranslation("Confirm") + " " + GetTranslation("Password");
        public string AgreeToEulaLabelText => GetTranslation("ByProceedingYouAgreeToThe");
        public string ShowEulaButtonTitle => GetTranslation("EULA");
        public string CreateAccountButtonTitle => GetCreateAccountButtonTitle();

        public string CancelText => GetTranslation("Cancel");

        private string GetCreateAccountButtonTitle()
        {
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                return GetTranslation("CreateAccount");
            }
            return GetTranslation("SetupAccount");
        }

        public ICommand GoBackCommand { get; private set; }
        public ICommand OkCommand { get; private set; }

        /// <summary>
        /// False only when the mode is Create and a create attempt is under way, as tested by
        /// IfCreateAccountProcessIsStarted; in Setup mode, or before a process starts, it is always
        /// true.
        /// </summary>
        public bool DisableFieldBecauseOfCreatingAccountProcess => !_setupAccountCode.Equals(SetupAccountCode.Create) || !IfCreateAccountProcessIsStarted();

        /// <summary>
        /// Trimming means "  bob " is stored as "bob"; null stays null. Every set also re-evaluates
        /// SetupAccountEnabled.
        /// </summary>
        public string Username
        {
            get => _username;
            set
            {
                _username = value?.Trim();
                RaisePropertyChanged(() => Username);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ValidateUsernameCommand { get; set; }

        /// <summary>
        /// Null is passed on as an empty string because Regex.Match throws on a null input.
        /// </summary>
        private void ValidateUsername()
        {
            UsernameValidationResults = ValidateUsername(Username ?? "");
        }

        public string Password
        {
            get => _password;
            set
            {
                // The password is trimmed too, so leading and trailing spaces never reach
                // validation or the server.
                _password = value?.Trim();
                RaisePropertyChanged(() => Password);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ValidatePasswordCommand { get; set; }
        private void ValidatePassword()
        {
            PasswordValidationResults = ValidatePassword(Password ?? "");
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set
            {
                _confirmPassword = value?.Trim();
                RaisePropertyChanged(() => ConfirmPassword);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ValidateConfirmPasswordCommand { get; set; }
        private void ValidateConfirmPassword()
        {
            // The confirmation is checked against the current Password value, so this command
            // should run after Password has been set.
            ConfirmValidationResults = ValidateConfirmPassword(ConfirmPassword ?? "");
        }

        /// <summary>
        /// Each validation replaces the whole collection instead of changing it in place; the
        /// setter is what raises the notifications for the error text and the validity flag.
        /// </summary>
        private MvxObservableCollection<ValidationResult> _usernameValidationResults;
        public MvxObservableCollection<ValidationResult> UsernameValidationResults
        {
            get => _usernameValidationResults;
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
            get => _passwordValidationResults;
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
            get => _confirmValidationResults;
            private set
            {
                _confirmValidationResults = value;
                RaisePropertyChanged(() => ConfirmValidationResults);
                RaisePropertyChanged(() => ConfirmPasswordError);
                RaisePropertyChanged(() => IsConfirmPasswordValid);
            }
        }

        /// <summary>
        /// IsNullOrEmpty comes from the project's extensions and is used here on the trimmed
        /// backing field.
        /// </summary>
        private bool IsUsernameEmpty()
        {
            return _username.IsNullOrEmpty();
        }

        private bool IsPasswordEmpty()
        {
            return _password.IsNullOrEmpty();
        }

        private bool IsConfirmPasswordEmpty()
        {
            return _confirmPassword.IsNullOrEmpty();
        }

        /// <summary>
        /// Checks only that the three fields are non-empty and the EULA is agreed, not the
        /// validation rules. For example "a", "b", "b" with agreement enables the button, and
        /// DoNext's validation then rejects whatever the patterns fail.
        /// </summary>
        public bool SetupAccountEnabled => !IsUsernameEmpty() && !IsPasswordEmpty() && !IsConfirmPasswordEmpty() && AgreeToEula;
                
        public ICommand AgreeToEulaCommand { get; private set; }

        /// <summary>
        /// Toggle bound to the agreement checkbox; each call flips the value and, through the
        /// setter, refreshes SetupAccountEnabled.
        /// </summary>
        private void DoAgreeToEula()
        {
            AgreeToEula = !AgreeToEula;
        }

        private bool _agreeToEula;
        public bool AgreeToEula
        {
            get => _agreeToEula;
            set
            {
                _agreeToEula = value;
                RaisePropertyChanged(() => AgreeToEula);
                RaisePropertyChanged(() => SetupAccountEnabled);
            }
        }

        public ICommand ShowEulaCommand { get; private set; }

        /// <summary>
        /// Opens the EULA screen modally through the style override and waits for its bool? result.
        /// A non-null result becomes the agreement choice; a null result leaves the current choice
        /// as it was.
        /// </summary>
        private async Task DoShowEulaAsync()
        {
            var eulaParams = new MvxBundle(new Dictionary<string, string> { { PresentationInfo.StyleOverride, PresentationStyle.Modal } });
            var parameters = new EulaViewParameters { ViewType = EulaViewType.EulaViewSetupAccount };
            var result = await ShowViewModelWithResult<EulaViewModel, bool?>("EulaRequestCode", parameters, eulaParams);
            if (result.HasValue)
            {
                AgreeToEula = result.Value;
            }
        }

        /// <summary>
        /// Joins the messages of every failed rule with newlines, so two failed rules give two
        /// lines. It returns null when nothing failed, and that null is what IsUsernameValid tests.
        /// </summary>
        public string UsernameError
        {
            get
            {
                if (UsernameValidationResults.Any(r => !r.IsValid))
                {
                    return string.Join("\n", UsernameValidationResults.Where(r => !r.IsValid).Select(r => r.Message));
                }

                return null;
            }
        }

        /// <summary>
        /// Same rule as UsernameError, applied to the password results.
        /// </summary>
        public string PasswordError
        {
            get
            {
                if (PasswordValidationResults.Any(r => !r.IsValid))
                {
                    return string.Join("\n", PasswordValidationResults.Where(r => !r.IsValid).Select(r => r.Message));
                }

                return null;
            }
        }

        /// <summary>
        /// Same rule as UsernameError, applied to the confirmation results.
        /// </summary>
        public string ConfirmPasswordError
        {
            get
            {
                if (ConfirmValidationResults.Any(r => !r.IsValid))
                {
                    return string.Join("\n", ConfirmValidationResults.Where(r => !r.IsValid).Select(r => r.Message));
                }

                return null;
            }
        }

        /// <summary>
        /// Validity comes from the error text, so a field that has never been validated, and has
        /// empty results, counts as valid.
        /// </summary>
        public bool IsUsernameValid => UsernameError == null;
        public bool IsPasswordValid => PasswordError == null;
        public bool IsConfirmPasswordValid => ConfirmPasswordError == null;

        public bool IsUsernameRequired => true;
        public bool IsPasswordRequired => true;
        public bool IsConfirmPasswordRequired => true;

        /// <summary>
        /// Requires EULA agreement plus every result in all three collections being valid. Empty
        /// collections pass, so this is only meaningful after ValidateFields has filled them.
        /// </summary>
        public bool FieldsAreValid
        {
            get
            {
                if (AgreeToEula)
                {
                    if (UsernameValidationResults.All(r => r.IsValid))
                    {
                        if (PasswordValidationResults.All(r => r.IsValid))
                        {
                            return ConfirmValidationResults.All(r => r.IsValid);
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// A device id is fetched or generated even outside Setup mode. Only Setup mode prefills
        /// the username from secure storage; the other modes start blank.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            var currentDeviceId = _deviceIdService.GetOrGenerateDeviceId();

            _username = string.Empty;
            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                _username = _secureStoreService.GetString(SecureStoreConstants.UsernameBasedOn(currentDeviceId));
            }

            _password = string.Empty;
            _confirmPassword = string.Empty;
        }

        /// <summary>
        /// Always returns two results, a required check and a pattern check. Both are added, so an
        /// empty password can show both messages. The length message is formatted with the
        /// configured minimum and maximum.
        /// </summary>
        private MvxObservableCollection<ValidationResult> ValidatePassword(string password)
        {
            var validationResults = new MvxObservableCollection<ValidationResult>();

            validationResults.Add(new ValidationResult { Message = GetTranslation("ValidationPasswordRequired") , IsValid = !password.IsNullOrWhiteSpace() });
            validationResults.Add(new ValidationResult { Message = string.Format(GetTranslation("ValidationPasswordLength"), ValidationConfiguration.PasswordPatternMinLength, ValidationConfiguration.PasswordPatternMaxLength), IsValid = Regex.Match(password, ValidationConfiguration.ValidPasswordPattern).Success });

            return validationResults;
        }

        /// <summary>
        /// string.Equals is an ordinal, case-sensitive comparison of the two trimmed values. If
        /// Password is null the match fails even when the confirmation is empty.
        /// </summary>
        private MvxObservableCollection<ValidationResult> ValidateConfirmPassword(string confirmPassword)
        {
            var validationResults = new MvxObservableCollection<ValidationResult>();

            validationResults.Add(new ValidationResult { Message = GetTranslation("ValidationConfirmPasswordRequired"), IsValid = !confirmPassword.IsNullOrWhiteSpace() });
            validationResults.Add(new ValidationResult { Message = GetTranslation("ValidationConfirmPasswordNotMatch"), IsValid = confirmPassword.Equals(Password)});

            return validationResults;
        }

        /// <summary>
        /// Returns a required result and a pattern result, both evaluated on the same string.
        /// </summary>
        private MvxObservableCollection<ValidationResult> ValidateUsername(string username)
        {
            var validationResults = new MvxObservableCollection<ValidationResult>();

            validationResults.Add(new ValidationResult { Message = GetTranslation("ValidationUserNameRequired"), IsValid = !username.IsNullOrWhiteSpace() });
            validationResults.Add(new ValidationResult { Message = GetTranslation("ValidationUserNameFailed"), IsValid = Regex.Match(username, ValidationConfiguration.ValidUserNamePattern).Success });

            return validationResults;
        }
        
        /// <summary>
        /// Validates all three fields every time, not stopping at the first failure, so every field
        /// shows its errors at once. The result also depends on AgreeToEula through FieldsAreValid.
        /// </summary>
        internal bool ValidateFields()
        {
            UsernameValidationResults = ValidateUsername(Username ?? string.Empty);
            PasswordValidationResults = ValidatePassword(Password ?? string.Empty);
            ConfirmValidationResults = ValidateConfirmPassword(ConfirmPassword ?? string.Empty);
            RaisePropertyChanged(() => UsernameValidationResults);
            RaisePropertyChanged(() => PasswordValidationResults);
            RaisePropertyChanged(() => ConfirmValidationResults);
            return FieldsAreValid;
        }

        /// <summary>
        /// Stops quietly when validation fails, since the errors are already shown. In the create
        /// branch the shared status picks the step: Start creates the account, AccountCreated only
        /// signs in, SignedIn only saves personal data. A status not listed does nothing.
        /// </summary>
        public async Task DoNext()
        {
            if (!ValidateFields())
            {
                return;
            }

            if (_setupAccountCode.Equals(SetupAccountCode.Setup))
            {
                await SetupAccount();
                // Re-reads the current account after the update so its social provider can be
                // tracked by enum name.
                var account = await _accountService.GetCurrentAccount();
                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.AccountCreated, Enum.GetName(typeof(SocialProvider), account.SocialProvider));
            }
            else
            {
                switch (CreateAccountProcess.CreateAccountProcessStatus)
                {
                    case CreateAccountProcessStatus.Start:
                        await CreateAccount();
                        // Tracked once CreateAccount returns, which happens even when creation
                        // failed, because CreateAccount reports errors itself and returns no
                        // result.
                        Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.AccountCreated, "Sign in");
                        break;
                    case CreateAccountProcessStatus.AccountCreated:
                        await SignIn(Username, Password);
                        break;
                    case CreateAccountProcessStatus.SignedIn:
                        await UpdateUserData();
                        break;
                }
            }
        }

        /// <summary>
        /// Closes with false so the caller can tell cancelling apart from success.
        /// </summary>
        private void GoBack()
        {
            CloseWithResult(this, SetupAccountParameters.RequestCode, false); 
        }

        /// <summary>
        /// Updates the stored account. The old password comes from secure storage to authenticate
        /// the change and the new one comes from the field. The spinner is hidden in a finally
        /// block, so an exception from the update still clears it before propagating to DoNext.
        /// Success shows a confirmation and closes with true. Failure shows a username-taken title
        /// or a general error dialog, then closes with false in Setup mode.
        /// </summary>
        public async Task SetupAccount()
        {
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving"))); 

            var currentDeviceId = _deviceIdService.GetOrGenerateDeviceId();
            var username = _secureStoreService.GetString(SecureStoreConstants.UsernameBasedOn(currentDeviceId));
            var oldPassword = _secureStoreService.GetString(SecureStoreConstants.PasswordBasedOn(currentDeviceId));

            // NewPassword is what the user typed; Password is the stored old password. The chosen
            // username is passed to the update call separately.
            var newUserParams = new UpdateAccountParams2 { NewPassword = Password, Password = oldPassword };

            Response response;
            try
            {
                response = await DataContext.AuthenticationService.ExpressAccountUpdate(newUserParams, Username);
            }
            finally
            {
                ProcessHUDService.HideDialog(dialogId);
            }

            if (response.Succeed)
            {
                var param = new ConfirmationViewParameters { ConfirmationText = GetTranslation("YouveCreatedAnAccount") };
                await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(
                    ConfirmationViewParameters.ConfirmationViewRequestCode, param);

                Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.AccountCreation);

                CloseWithResult(this, SetupAccountParameters.RequestCode, true);
            }
            else
            {
                // The null-conditional chain treats a missing error or message as "not username
                // taken", so the generic error dialog is shown.
                if (response.Error?.ErrorMessage?.Code == ExpressErrorCodes.UsernameTaken)
                {
                    var parameters = new AsyncErrorDialogParametersBuilder().AddTitle(GetTranslation("GivenUsernameIsAlreadyTaken"));
                    await ProcessHUDService.ShowDialogAsync(parameters.Build());
                }
                else
                {
                    var error = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                    var parameters = new AsyncErrorDialogParametersBuilder().AddError(response.Error).AddInstabugErrorData(error);
                    await ProcessHUDService.ShowDialogAsync(parameters.Build());
                }

                if (_setupAccountCode.Equals(SetupAccountCode.Setup))
                {
                    CloseWithResult(this, SetupAccountParameters.RequestCode, false); 
                }
            }
        }

        /// <summary>
        /// Creates the account and, on success, chains into SignIn. Phone dashes are removed, so
        /// "555-123-4567" becomes "5551234567". Email and phone may be null, but a null first or
        /// last name throws on Trim, and that exception lands in the catch below.
        /// </summary>
        private async Task CreateAccount()
        {
            string dialogId = null;

            try
            {
                dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount")));

                var signUpParams = new CreateAccountExplicitParams2
                {
                    FirstName = _informationParams.FirstName.Trim(),
                    LastName = _informationParams.LastName.Trim(),
                    Email = _informationParams.Email?.Trim(),
                    Phone = _informationParams.CellPhone?.Replace("-", string.Empty),
                    Username = Username,
                    Password = Password,
                    CountryCode = _countrySeekingWorkIn.Id
                };
              
                var createAccountResponse = await _authenticationFacade.CreateAccountWithUserName(signUpParams);

                // The status and credentials are recorded before signing in. If sign-in fails, the
                // next DoNext sees AccountCreated and retries only sign-in, and OnActivated can
                // refill the fields.
                if (createAccountResponse.Succeed)
                {
                    CreateAccountProcess.CreateAccountProcessStatus = CreateAccountProcessStatus.AccountCreated;
                    CreateAccountProcess.UserName = signUpParams.Username;
                    CreateAccountProcess.Password = signUpParams.Password;

                    // Hands over the open spinner id so one spinner covers both steps. SignIn
                    // reuses it instead of opening another.
                    await SignIn(CreateAccountProcess.UserName, CreateAccountProcess.Password, dialogId);
                    Tracker.TrackUserFlow(AnalyticsConstants.UserFlowAction.AccountCreation);
                }
                else
                {
                    // Hidden before the error dialog so the dialog does not appear under the
                    // spinner; the finally block hides it again.
                    ProcessHUDService.HideDialog(dialogId);

                    if (createAccountResponse.Error?.ErrorMessage?.Code == ExpressErrorCodes.UsernameTaken)
                    {
                        await ProcessHUDService.ShowDialogAsync(new AsyncTitleMessageDismissDialogParameters(GetTranslation("GivenUsernameIsAlreadyTaken"), GetTranslation("GivenUsernameIsAlreadyTakenMessage")));
                    }
                    else
                    {
                        var error = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), createAccountResponse.Error);
                        var parameters = new AsyncErrorDialogParametersBuilder().AddError(createAccountResponse.Error).AddInstabugErrorData(error);
                        await ProcessHUDService.ShowDialogAsync(parameters.Build());
                    }
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
            finally
            {
                // Runs on success, failure and exception alike: clears the spinner, which may
                // still be the one passed down to SignIn, and calls SwitchDistanceUnit.
                ProcessHUDService.HideDialog(dialogId);
                SwitchDistanceUnit();
            }
        }

        /// <summary>
        /// Saves the personal information, reusing a spinner id passed in from SignIn. On success
        /// the shared process is reset and a confirmation is shown. ApplyForJob then closes with
        /// true for the caller, while other modes publish a forced profile refresh and close the
        /// whole modal flow. On failure the status stays SignedIn, so the next DoNext retries only
        /// this save.
        /// </summary>
        private async Task UpdateUserData(string dialogId = null)
        {
            try
            {
                if (dialogId == null)
                {
                    dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount")));
                }

                var savePersonalInformationResponse = await DataContext.ProfileService.SavePersonalInformation(_informationParams);
                // Hidden as soon as the save returns so the confirmation or error screen is not
                // covered; the finally block hides it again for the exception path.
                ProcessHUDService.HideDialog(dialogId);

                if (savePersonalInformationResponse.Succeed)
                {
                    // Reset before the confirmation so a later attempt starts from Start, not from
                    // the finished steps.
                    CreateAccountProcess.ResetCreateAccountProcess();

                    var param = new ConfirmationViewParameters { ConfirmationText = GetTranslation("YouveCreatedAnAccount") };
                    await ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(
                        ConfirmationViewParameters.ConfirmationViewRequestCode, param);

                    if (_setupAccountCode == SetupAccountCode.ApplyForJob)
                    {
                        CloseWithResult(this, SetupAccountParameters.RequestCode, true);
                    }
                    else
                    {
                        MessengerService.Publish(new ForceUpdateMessage<ProfileViewModel>(this));
                        CloseModalFlow();
                    }
                }
                else
                {
                    await ProcessNotFinished(savePersonalInformationResponse.Error);
                }
            }
            finally
            {
                ProcessHUDService.HideDialog(dialogId);
            }
        }

        /// <summary>
        /// Signs in with the given credentials, reusing a spinner id when one is given or opening a
        /// new one. On success it marks the status SignedIn and loads the personal information (the
        /// cached mode is requested) and the credentials info, showing an error dialog for each
        /// failed load. It then stores user info built from both responses and saves personal data
        /// with the same spinner. On failure the status is left unchanged, so the next DoNext
        /// repeats the sign-in.
        /// </summary>
        private async Task SignIn(string username, string password, string dialogId = null)
        {
            var recycleProfile = dialogId ?? ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("CreatingAccount"))) ;
            var signInResponse = await _authenticationFacade.SignIn(username, password, false);

            if (signInResponse.Succeed)
            {
                // Marked before the follow-up loads, so from here a retry skips straight to
                // UpdateUserData.
                CreateAccountProcess.CreateAccountProcessStatus = CreateAccountProcessStatus.SignedIn;

                var personalInformationResponse = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
                if (!personalInformationResponse.Succeed)
                {
                    Logger.Error(personalInformationResponse.Error.Message);

                    ProcessHUDService.HideDialog(recycleProfile);

                    var error = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), personalInformationResponse.Error);
                    var parameters = new AsyncErrorDialogParametersBuilder().AddError(personalInformationResponse.Error).AddInstabugErrorData(error);
                    await ProcessHUDService.ShowDialogAsync(parameters.Build());
                }

                var credentialsUpdatedInfoResponse = await DataContext.ProfileService.GetCredentialsUpdatedInfo();
                if (!credentialsUpdatedInfoResponse.Succeed)
                {
                    Logger.Error(credentialsUpdatedInfoResponse.Error.Message);

                    ProcessHUDService.HideDialog(recycleProfile);

                    var error = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), credentialsUpdatedInfoResponse.Error);
                    var parameters = new AsyncErrorDialogParametersBuilder().AddError(credentialsUpdatedInfoResponse.Error).AddInstabugErrorData(error);
                    await ProcessHUDService.ShowDialogAsync(parameters.Build());
                }

                // The user info is built from the Value of both responses and stored through the
                // account service before the personal data is saved.
                await _accountService.UpdateUserInfo(await UserInfoHelper.PopulateUserInfo(_accountService, personalInformationResponse.Value, credentialsUpdatedInfoResponse.Value));

                await UpdateUserData(recycleProfile);
            }
            else
            {
                ProcessHUDService.HideDialog(recycleProfile);
                await ProcessNotFinished(signInResponse.Error);
            }
        }

        /// <summary>
        /// Raises change notifications for the "ProcessNotFinished" name and for the field-disable
        /// flag so bound views re-read them, then shows the error dialog. The log call is wrapped
        /// so a failure reading error.Message is logged instead of thrown.
        /// </summary>
        private async Task ProcessNotFinished(Error error)
        {
            RaisePropertyChanged("ProcessNotFinished");
            RaisePropertyChanged(() => DisableFieldBecauseOfCreatingAccountProcess);

            var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), error);
            var parameters = new AsyncErrorDialogParametersBuilder().AddError(error).AddInstabugErrorData(instabugErrorData);
            await ProcessHUDService.ShowDialogAsync(parameters.Build());

            try
            {
                Logger.Error(error.Message);
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Closes with a true result under the same request code that GoBack and SetupAccount use.
        /// </summary>
        private void CompleteExpressSignIn()
        {
            CloseWithResult(this, SetupAccountParameters.RequestCode, true);
        }
        
        public ICommand ShowHidePasswordCommand { get; private set; }
        public ICommand ShowHideConfirmPasswordCommand { get; private set; }
        
        /// <summary>
        /// Starts false so the password is masked; the setter also refreshes the button label.
        /// </summary>
        private bool _showPassword = false;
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

        /// <summary>
        /// The label names the action the button will take: "Hide" while the text is visible,
        /// "Show" while it is masked.
        /// </summary>
        public string ShowHidePasswordButtonLabel => ShowPassword ? GetTranslation("Hide") : GetTranslation("Show");

        /// <summary>
        /// Kept separate from ShowPassword so each field's visibility toggles on its own.
        /// </summary>
        private bool _showConfirmPassword = false;
        public bool ShowConfirmPassword
        {
            get => _showConfirmPassword;
            set
            {
                _showConfirmPassword = value;
                RaisePropertyChanged(() => ShowConfirmPassword);
                RaisePropertyChanged(() => ShowHideConfirmPasswordButtonLabel);
            }
        }

        public string ShowHideConfirmPasswordButtonLabel => ShowConfirmPassword ? GetTranslation("Hide") : GetTranslation("Show");

        /// <summary>
        /// Flips visibility; the ShowPassword setter updates the label.
        /// </summary>
        private void DoShowHidePassword()
        {
            ShowPassword = !ShowPassword;
        }

        /// <summary>
        /// Flips the confirmation field's visibility and, through its setter, its label.
        /// </summary>
        private void DoShowHideConfirmPassword()
        {
            ShowConfirmPassword = !ShowConfirmPassword;
        }
    }
}
