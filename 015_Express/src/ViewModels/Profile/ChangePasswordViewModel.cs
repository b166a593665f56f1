/*
 * Drives the change-password screen: three password fields, per-field validation and submitting
 * the change to the account service. Each setter trims its input and raises ChangePasswordEnabled,
 * so the submit command is only enabled once all three fields are non-empty. The validate commands
 * copy the private rules into the public IsXValid flags and raise the matching error text.
 * DoChangePassword re-runs all three checks, calls ExpressAccountUpdate behind a spinner, then
 * shows a confirmation and closes on success, or shows an error dialog on failure.
 */
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Dialog.Results;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Serilog;
using System.Net;
using System.Threading.Tasks;
using Express.Core.Services.Data;
using Express.EnumsAndConstants;
using Express.Helpers;
using Express.MobileApi.Dto.Parameters.Account;
using Xamarin.Essentials;

namespace Express.ViewModels.Profile
{
    [ScreenName("Change Password")]
    public class ChangePasswordViewModel : BaseViewModel
    {
        #region Commands
        public ICommand CancelCommand { get; }

        public ICommand ChangePasswordCommand { get; }
        #endregion

        #region LocalizedText

        public string CancelButtonText => GetTranslation("Cancel");
        public string HeaderTitleText => GetTranslation("ChangePassword");
        public string ChangePasswordButtonText => GetTranslation("ChangePassword");
        public string SubHeaderTitleText => GetTranslation("NewPasswordMustBeAtLeast");
        public string CurrentPasswordLabelText => GetTranslation("CurrentPassword");
        public string NewPasswordLabelText => GetTranslation("NewPassword");
        public string ConfirmPasswordLabelText => GetTranslation("ConfirmPassword");

        #endregion
        private string _currentPassword;
        public string CurrentPasswordValue
        {
            get => _currentPassword;
            set
            {
                // The current password is trimmed but not capped in length, unlike the new and
                // confirm values.
                _currentPassword = value?.Trim();

                RaisePropertyChanged(() => CurrentPasswordValue);
                // ChangePasswordEnabled reads all three fields, so every setter must raise it for
                // the button state to refresh.
                RaisePropertyChanged(() => ChangePasswordEnabled);
            }
        }
        /// <summary>
        /// Starts true so no error is shown before the user has left the field.
        /// </summary>
        public bool IsCurrentPasswordValid { get; set; } = true;

        public ICommand ValidateCurrentPasswordCommand { get; }

        /// <summary>
        /// Bound to ValidateCurrentPasswordCommand for per-field checks while editing.
        /// </summary>
        private void ValidateCurrentPasswordOnChange()
        {
            IsCurrentPasswordValid = CurrentPasswordValid;
            RaisePropertyChanged(() => IsCurrentPasswordValid);
            RaisePropertyChanged(() => CurrentPasswordFormFieldErrorText);
        }

        /// <summary>
        /// Used by ValidatePasswords before submission; it has the same effect as the on-change
        /// variant.
        /// </summary>
        private void ValidateCurrentPassword()
        {
            IsCurrentPasswordValid = CurrentPasswordValid;
            RaisePropertyChanged(() => IsCurrentPasswordValid);
            RaisePropertyChanged(() => CurrentPasswordFormFieldErrorText);
        }

        private string _newPassword;
        public string NewPasswordValue
        {
            get => _newPassword;
            set
            {
                // Trimming happens before the length cap, so surrounding spaces never use up the
                // allowed length.
                _newPassword = value?.Trim().LimitLength(ValidationConfiguration.PasswordPatternMaxLength);

                RaisePropertyChanged(() => NewPasswordValue);
                RaisePropertyChanged(() => ChangePasswordEnabled);
            }
        }

        public ICommand ValidateNewPasswordCommand { get; }
        private void ValidateNewPassword()
        {
            IsNewPasswordValid = NewPasswordValid;
            RaisePropertyChanged(() => IsNewPasswordValid);
            // The error text is a computed property, so it must be raised explicitly for the view
            // to re-read the message.
            RaisePropertyChanged(() => NewPasswordFormFieldErrorText);
        }

        private string _confirmPassword;
        public string ConfirmPasswordValue {
            get => _confirmPassword;
            set { _confirmPassword = value?.Trim().LimitLength(ValidationConfiguration.PasswordPatternMaxLength);
                RaisePropertyChanged( () => ConfirmPasswordValue );
                RaisePropertyChanged(() => ChangePasswordEnabled);
            }
        }

        public ICommand ValidateConfirmPasswordCommand { get; }

        private void ValidateConfirmPassword()
        {
            IsConfirmPasswordValid = ConfirmPasswordValid;
            RaisePropertyChanged(() => IsConfirmPasswordValid);
            RaisePropertyChanged(() => ConfirmPasswordFormFieldErrorText);
        }

        public bool IsCurrentPasswordRequired => true;
        public bool IsNewPasswordRequired => true;
        public bool IsConfirmPasswordRequired => true;

        public string NewPasswordFormFieldErrorText
        {
            get
            {
                // A pattern failure takes precedence, so the "at least" message is shown instead
                // of the empty-field message.
                if (!NewPasswordCorrectLenght)
                {
                    return GetTranslation("NewPasswordMustBeAtLeast");
                }

                return TranslationIfEmpty(_newPassword);
            }
        }

        public string CurrentPasswordFormFieldErrorText => TranslationIfEmpty(_currentPassword);

        public string ConfirmPasswordFormFieldErrorText
        {
            get
            {
                // A mismatch takes precedence over the empty check, so a blank confirm beside a
                // filled new password reports "not match".
                if (!ConfirmPasswordEqualsNewPassword)
                {
                    return GetTranslation("NewPasswordNotMach");
                }

                return TranslationIfEmpty(_confirmPassword);
            }
        }

        private bool NewPasswordValid => !NewPasswordValue.IsNullOrWhiteSpace() && NewPasswordCorrectLenght;
        /// <summary>
        /// Null is replaced with an empty string because Regex.Match throws on null input; unless
        /// the pattern is anchored, a match anywhere in the value counts.
        /// </summary>
        private bool NewPasswordCorrectLenght => System.Text.RegularExpressions.Regex.Match(NewPasswordValue ?? string.Empty, ValidationConfiguration.ValidPasswordPattern).Success;
        private bool CurrentPasswordValid => !CurrentPasswordValue.IsNullOrWhiteSpace();
        private bool BothNewPasswordFieldsEmpty => NewPasswordValue.IsNullOrWhiteSpace() && ConfirmPasswordValue.IsNullOrWhiteSpace();
        /// <summary>
        /// Both new fields blank counts as valid here, so only the new-password field reports the
        /// error; for example, new "" and confirm "" leave confirm valid and new invalid.
        /// </summary>
        private bool ConfirmPasswordValid => ((!ConfirmPasswordValue.IsNullOrWhiteSpace() && ConfirmPasswordEqualsNewPassword) || BothNewPasswordFieldsEmpty);
        /// <summary>
        /// An ordinal comparison of the trimmed, capped values; two nulls compare equal.
        /// </summary>
        private bool ConfirmPasswordEqualsNewPassword => NewPasswordValue == ConfirmPasswordValue;
        private bool _isNewPasswordValid = true;
        public bool IsNewPasswordValid
        {
            get => _isNewPasswordValid;
            set
            {
                
                    _isNewPasswordValid = value;
                    RaisePropertyChanged(() => IsNewPasswordValid);

            }
        }

        private bool _isConfirmPasswordValid = true;
        public bool IsConfirmPasswordValid
        {
            get => _isConfirmPasswordValid;
            set
            {
                _isConfirmPasswordValid = value;
                RaisePropertyChanged(() => IsConfirmPasswordValid);

            }
        }

        private bool IsCurrentPasswordEmpty()
        {
            return CurrentPasswordValue.IsNullOrEmpty();
        }
        private bool IsNewPasswordEmpty()
        {
            return NewPasswordValue.IsNullOrEmpty();
        }

        private bool IsConfirmPasswordEmpty()
        {
            return ConfirmPasswordValue.IsNullOrEmpty();
        }
        /// <summary>
        /// Whitespace-only input is trimmed to "" by the setters, so for example "   " keeps the
        /// button disabled.
        /// </summary>
        public bool ChangePasswordEnabled => !IsCurrentPasswordEmpty() && !IsNewPasswordEmpty() && !IsConfirmPasswordEmpty();
        /// <summary>
        /// Reads the stored flags rather than the rules, so it is only current after the validate
        /// methods have run.
        /// </summary>
        public bool FieldsAreValid => IsCurrentPasswordValid && IsNewPasswordValid && IsConfirmPasswordValid;
        public ChangePasswordViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService tracker,
            IParameterService parameterService,
            ISettingsService settingsService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService
            ) :
            base(dataContext, logger, tracker,settingsService, parameterService, processHUDService, navigationService)
        {
            CancelCommand = new MvxCommand(Dismiss);
            // The CanExecute predicate mirrors ChangePasswordEnabled.
            ChangePasswordCommand = new MvxAsyncCommand(DoChangePassword,()=>ChangePasswordEnabled)  ;
            ValidateCurrentPasswordCommand = new MvxCommand(ValidateCurrentPasswordOnChange);
            ValidateNewPasswordCommand = new MvxCommand(ValidateNewPassword);
            ValidateConfirmPasswordCommand = new MvxCommand(ValidateConfirmPassword);
        }

        private void Dismiss()
        {
            _navigationService.Close(this);
        }


        /// <summary>
        /// All three validators run before the result is read, so every field shows its error at
        /// once and FieldsAreValid reflects the current values.
        /// </summary>
        private bool ValidatePasswords()
        {
            ValidateCurrentPassword();
            ValidateNewPassword();
            ValidateConfirmPassword();
            return FieldsAreValid;
        }

        public async Task DoChangePassword()
        {
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                if (!ValidatePasswords())
                {
                    return;
                }

                // The returned id is kept so this specific spinner can be hidden after the
                // request.
                var loadingDialogId =
                    ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var parameters = new UpdateAccountParams2()
                {
                    NewPassword = NewPasswordValue,
                    Password = CurrentPasswordValue
                };
                var response = await DataContext.AuthenticationService.ExpressAccountUpdate(parameters);
                // The spinner is hidden before any branch, so the confirmation or error dialogs
                // are not shown beneath it.
                ProcessHUDService.HideDialog(loadingDialogId);
                if (response.Succeed )
                {
                    var confirmationViewParameters = new ConfirmationViewParameters()
                    {
                        ConfirmationText = GetTranslation("PasswordHasBeenSuccessfullyChanged")

                    };

                     // The confirmation result is awaited before this screen closes, so the user
                     // sees the success message first.
                     await this.ShowViewModelWithResultAndCustomParameters<ConfirmationViewModel, ConfirmationViewResult>(ConfirmationViewParameters.ConfirmationViewRequestCode, confirmationViewParameters);
                     await _navigationService.Close(this);
                }
                else if (response.Error.HttpStatusCode == HttpStatusCode.Unauthorized)
                {
                    // An Unauthorized response is treated as a wrong current password; clearing
                    // the fields through the setters refreshes the bindings and disables the
                    // button.
                    CurrentPasswordValue = null;
                    NewPasswordValue = null;
                    ConfirmPasswordValue = null;
                    var errorDialogParameters = new AsyncErrorDialogParametersBuilder()
                        .AddTitle(GetTranslation("UnableToChangePassword"))
                        .AddMessage(GetTranslation("ConfirmTheCurrentPasswordIsCorrect"))
                        .Build();
                    await ProcessHUDService.ShowDialogAsync(errorDialogParameters);
                }
                else
                {
                    // Any other failure passes the raw error and the screen name to the error
                    // dialog along with diagnostic data.
                    var data = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                    var errorDialogParameters = new AsyncErrorDialogParametersBuilder()
                        .AddError(response.Error)
                        .AddInstabugErrorData(data)
                        .Build();
                    await ProcessHUDService.ShowDialogAsync(errorDialogParameters);
                }
            });
        }


    }


}
