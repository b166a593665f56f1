/*
 * Edits a person's first name, last name, phone and email, and either hands the entered data on to
 * account setup or saves it through the profile service. Prepare reads the passed parameters, and
 * Initialize loads personal information from the profile facade only when none was passed. Setters
 * cap or format the input and refresh NextEnabled, while the Validate commands set the validity
 * flags and error texts. SaveChanges revalidates every field and builds PersonalInformationParams.
 * In create mode it opens SetupAccountViewModel, and otherwise it saves through
 * DataContext.ProfileService and goes back after a confirmation dialog.
 */
using Express.Configuration;
using Express.Core.Models.Profile;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Models;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.ViewModels.Profile;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using System;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Express.ViewModels
{
    [ScreenName("Tell Us More")]
    public class TellUsMoreViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in SaveChanges from the entered values, so OnActivated can refill the fields
        /// with them when the screen becomes active again, for example after returning from account
        /// setup.
        /// </summary>
        IPersonalInformation _personalInformation;
        private string _firstName;
        private string _lastName;
        private string _phone;
        private string _emailAddress;
        private string _confirmEmailAddress;
        private bool _isListVisible;
        private bool _isPhoneValid;
        private bool _isEmailAddressValid;
        private readonly IProfileFacade _profileFacade;
        /// <summary>
        /// Passed in through Prepare or loaded in LoadPersonalInformation; SaveChanges takes its Id
        /// for the saved record.
        /// </summary>
        IPersonalInformation _personalInfo;
        /// <summary>
        /// Not used here except to be forwarded into SetupAccountParameters.
        /// </summary>
        private ICountry _countrySeekingWorkIn;
        /// <summary>
        /// Set in Prepare; CheckIfThereIsCreateProcess reads it to choose between create mode and
        /// edit mode.
        /// </summary>
        public TellUsMoreInformationType TellUsMoreInformationType;

        public string HeaderText =>
            CheckIfThereIsCreateProcess() ? GetTranslation("TellUsAFewThingsAboutYou") : string.Empty;

        public string FirstNameLabelText => GetTranslation("FirstName");

        public string LastNameLabelText => GetTranslation("LastName");

        public string PhoneLabelText => GetTranslation("PhoneNumber");

        public string EmailAddressLabelText => GetTranslation("EmailAddress");

        public string ConfirmEmailAddressLabelText => GetTranslation("ConfirmEmailAddress");

        public string SaveButtonTitle => CheckIfThereIsCreateProcess() ? GetTranslation("Next") : GetTranslation("Save");

        public string OptionalLabelText => GetTranslation("Optional");

        public string InvalidInputLabelText => GetTranslation("InvalidInput");

        public string CancelText => GetTranslation("Cancel");

        public string OrLabelText => GetTranslation("Or");
        public string PhoneNumber => GetTranslation("PhoneNumber");

        public string PreferredContactMethod => GetTranslation("PreferredContactMethod");

        /// <summary>
        /// In create mode this is true only while the account process status is Start; outside
        /// create mode it is always true.
        /// </summary>
        public bool DisableFieldBecauseOfCreatingAccountProcess =>
            CheckIfThereIsCreateProcess() ? CreateAccountProcess.CreateAccountProcessStatus.Equals(CreateAccountProcessStatus.Start) : true;

        public string FirstName
        {
            get => _firstName;
            set
            {
                // Setters only cap the length and refresh NextEnabled, so the button follows
                // typing; the validity flags change only when a Validate command runs.
                _firstName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => FirstName);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateFirstNameCommand { get; set; }

        void ValidateFirstName()
        {
            // The check runs on the trimmed text, and afterwards TrimField trims the stored value,
            // with FirstName raised only when TrimField returns true.
            IsFirstNameValid = !FirstName.IsNullOrWhiteSpace() &&
                               Regex.IsMatch(FirstName.Trim(),
                                   ValidationConfiguration.ValidNamePattern);
            RaisePropertyChanged(() => IsFirstNameValid);
            RaisePropertyChanged(() => FirstNameFormFieldErrorText);
            if (TrimField(ref _firstName)) RaisePropertyChanged(() => FirstName);
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => LastName);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateLastNameCommand { get; set; }

        void ValidateLastName()
        {
            IsLastNameValid = !LastName.IsNullOrWhiteSpace() &&
                              Regex.IsMatch(LastName.Trim(),
                                  ValidationConfiguration.ValidNamePattern);
            RaisePropertyChanged(() => IsLastNameValid);
            RaisePropertyChanged(() => LastNameFormFieldErrorText);
            if (TrimField(ref _lastName)) RaisePropertyChanged(() => LastName);
        }

        public string Phone
        {
            get => _phone;
            set
            {
                // Every assignment is reformatted with FormatPhoneNumber and then capped at 255
                // characters; NextEnabled is refreshed by ValidatePhone rather than here.
                _phone = value.FormatPhoneNumber(StringExtensions.PhoneNumberFormat.Default).LimitLength(255);
                RaisePropertyChanged(() => Phone);
            }
        }

        public ICommand ValidatePhoneCommand { get; set; }

        void ValidatePhone()
        {
            // Phone is optional: blank counts as valid, and otherwise the stored, already
            // formatted text must match the phone pattern untrimmed.
            IsPhoneValid = Phone.IsNullOrWhiteSpace() ||
                           Regex.IsMatch(Phone, ValidationConfiguration.ValidPhoneNumberPattern);
            RaisePropertyChanged(() => IsPhoneValid);
            RaisePropertyChanged(() => PhoneFormFieldErrorText);
            RaisePropertyChanged(() => NextEnabled);
        }

        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                _emailAddress = value.LimitLength(ValidationConfiguration.EmailPatternMaxLength);
                RaisePropertyChanged(() => EmailAddress);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateEmailAddressCommand { get; set; }

        void ValidateEmailAddress()
        {
            // The confirmation depends on the email, so it is revalidated here before NextEnabled
            // and the email error text are raised.
            IsEmailAddressValid = !EmailAddress.IsNullOrWhiteSpace() &&
                                  Regex.IsMatch(EmailAddress.Trim(),
                                      ValidationConfiguration.ValidEmailAddressPattern);
            ValidateConfirmEmail();
            RaisePropertyChanged(() => NextEnabled);
            RaisePropertyChanged(() => EmailAddressFormFieldErrorText);
            if (TrimField(ref _emailAddress)) RaisePropertyChanged(() => EmailAddress);
        }

        public string ConfirmEmailAddress
        {
            get => _confirmEmailAddress;
            set
            {
                _confirmEmailAddress = value.LimitLength(255);
                RaisePropertyChanged(() => EmailAddress);
                RaisePropertyChanged(() => ConfirmEmailAddress);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateConfirmEmailCommand { get; set; }

        void ValidateConfirmEmail()
        {
            // Valid only when the confirmation is non-blank, equals the email after both are
            // trimmed, and the trimmed email matches the email pattern; for example "x" and "x "
            // compare equal here.
            IsConfirmEmailAddressValid = !ConfirmEmailAddress.IsNullOrWhiteSpace() &&
                                         string.Equals(EmailAddress?.Trim(), ConfirmEmailAddress.Trim()) &&
                                         Regex.IsMatch(EmailAddress.Trim(),
                                             ValidationConfiguration.ValidEmailAddressPattern);
            RaisePropertyChanged(() => ConfirmEmailAddressFormFieldErrorText);
            RaisePropertyChanged(() => IsConfirmEmailAddressFormFieldErrorTextEmpty);
            RaisePropertyChanged(() => IsConfirmEmailAddressValid);
            RaisePropertyChanged(() => NextEnabled);
            if (TrimField(ref _confirmEmailAddress)) RaisePropertyChanged(() => ConfirmEmailAddress);
        }

        public bool IsListVisible
        {
            get => _isListVisible;
            set
            {
                _isListVisible = value;
                RaisePropertyChanged(() => IsListVisible);
            }
        }

        /// <summary>
        /// Both name flags are plain auto-properties, so the Validate methods raise their change
        /// notifications themselves.
        /// </summary>
        public bool IsFirstNameValid { get; set; }
        public bool IsLastNameValid { get; set; }
        public bool IsFirstNameRequired => true;
        public bool IsLastNameRequired => true;
        public bool IsEmailAddressRequired => true;
        public bool IsConfirmEmailAddressRequired => true;
        /// <summary>
        /// Phone is the only field not required, which is why NextEnabled does not check it for
        /// content.
        /// </summary>
        public bool IsPhoneRequired => false;

        public string FirstNameFormFieldErrorText => TranslationIfEmpty(_firstName);

        public string LastNameFormFieldErrorText => TranslationIfEmpty(_lastName);

        public string PhoneFormFieldErrorText => TranslationIfEmpty(_phone);

        public string EmailAddressFormFieldErrorText => TranslationIfEmpty(_emailAddress);

        public string ConfirmEmailAddressFormFieldErrorText => GetConfirmEmailAddressFormFieldErrorText();

        /// <summary>
        /// Blank gives no error, a malformed confirmation gives InvalidInput, and otherwise the
        /// untrimmed values must match exactly (case-sensitive) or ValidationEmailConfirmFailed is
        /// returned.
        /// </summary>
        string GetConfirmEmailAddressFormFieldErrorText()
        {
            if (ConfirmEmailAddress.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            if (!Regex.IsMatch(ConfirmEmailAddress.Trim(),
                ValidationConfiguration.ValidEmailAddressPattern))
            {
                return GetTranslation("InvalidInput");
            }

            return string.Equals(EmailAddress, ConfirmEmailAddress) ? string.Empty : GetTranslation("ValidationEmailConfirmFailed");
        }

        public bool IsConfirmEmailAddressFormFieldErrorTextEmpty =>
            string.IsNullOrEmpty(ConfirmEmailAddressFormFieldErrorText);

        public bool IsPhoneValid
        {
            get => _isPhoneValid;
            set
            {
                _isPhoneValid = value;
                RaisePropertyChanged(() => IsPhoneValid);
            }
        }

        public bool IsEmailAddressValid
        {
            get => _isEmailAddressValid;
            set
            {
                _isEmailAddressValid = value;
                RaisePropertyChanged(() => IsEmailAddressValid);
            }
        }

        public bool IsConfirmEmailAddressValid { get; set; }

        /// <summary>
        /// Called in Prepare after FillData, so the screen starts with every flag true and shows no
        /// errors until a field is validated.
        /// </summary>
        void InitializeFields()
        {
            IsFirstNameValid = true;
            IsLastNameValid = true;
            IsPhoneValid = true;
            IsEmailAddressValid = true;
            IsConfirmEmailAddressValid = true;
        }

        /// <summary>
        /// Combines only the validity flags, so fields that have never been validated still count
        /// as valid.
        /// </summary>
        public bool FieldsAreValid =>
            IsFirstNameValid && IsLastNameValid && IsEmailAddressValid && IsConfirmEmailAddressValid && IsPhoneValid;

        /// <summary>
        /// Adds content checks for the four required fields on top of the flags; an empty phone
        /// never blocks the button.
        /// </summary>
        public bool NextEnabled => FieldsAreValid &&
                                   !FirstName.IsNullOrEmpty() &&
                                   !LastName.IsNullOrEmpty() &&
                                   !EmailAddress.IsNullOrEmpty() &&
                                   !ConfirmEmailAddress.IsNullOrEmpty();

        public ICommand GoBackCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        public TellUsMoreViewModel(IDataContext dataContext,
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _profileFacade = profileFacade;
            // The facade is given this view model's DataContext before any of its calls are made.
            _profileFacade.DataContext = DataContext;
            GoBackCommand = new MvxCommand(GoBack);
            SaveCommand = new MvxAsyncCommand(SaveChanges);
            ValidateFirstNameCommand = new MvxCommand(ValidateFirstName);
            ValidateLastNameCommand = new MvxCommand(ValidateLastName);
            ValidatePhoneCommand = new MvxCommand(ValidatePhone);
            ValidateEmailAddressCommand = new MvxCommand(ValidateEmailAddress);
            ValidateConfirmEmailCommand = new MvxCommand(ValidateConfirmEmail);
        }

        /// <summary>
        /// Expects a TellUsMoreParameters instance carrying the personal information, the country
        /// and the information type.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var tellUsMoreParameters = parameters as TellUsMoreParameters;

            _personalInfo = tellUsMoreParameters.PersonalInformation;
            _countrySeekingWorkIn = tellUsMoreParameters.CountrySeekingWorkIn;
            TellUsMoreInformationType = tellUsMoreParameters.InformationType;

            // Fields are filled only when data was passed in; otherwise Initialize loads it.
            if (!(_personalInfo is null))
            {
                FillData(_personalInfo);
            }
            InitializeFields();
        }

        /// <summary>
        /// Loading happens only when Prepare received no personal information, and any exception is
        /// routed to HandleUnhandledServiceException.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            if (_personalInfo is null)
            {
                try
                {
                    await LoadPersonalInformation();
                }
                catch (Exception e)
                {
                    await HandleUnhandledServiceException(e);
                }
            }
        }

        /// <summary>
        /// After a save in create mode, this restores the entered values from _personalInformation
        /// when the screen is shown again.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            if (!(_personalInformation is null))
            {
                FillData(_personalInformation);
            }
        }

        /// <summary>
        /// Closes with a false result under the TellUsMoreParameters request code; also used after
        /// a successful save.
        /// </summary>
        private void GoBack()
        {
            CloseWithResult(this, TellUsMoreParameters.RequestCode, false);
        }

        /// <summary>
        /// Uses the cached request mode and hides the spinner before inspecting the response; on
        /// failure the fields stay as they were and an error dialog with Instabug data is shown.
        /// </summary>
        private async Task LoadPersonalInformation()
        {
            var processDialogId =
                ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            var response = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
            ProcessHUDService.HideDialog(processDialogId);

            if (response.Succeed)
            {
                _personalInfo = response.Value;
                FillData(response.Value);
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

        /// <summary>
        /// Email fills both email fields, so the confirmation matches from the start; each setter
        /// still applies its own length cap or phone formatting.
        /// </summary>
        private void FillData(IPersonalInformation personalInformation)
        {
            FirstName = personalInformation.FirstName;
            LastName = personalInformation.LastName;
            Phone = personalInformation.CellPhone;
            EmailAddress = personalInformation.Email;
            ConfirmEmailAddress = personalInformation.Email;
        }

        /// <summary>
        /// Runs every validator so all flags and error texts are current, then returns the combined
        /// flag; the confirmation is checked both inside ValidateEmailAddress and again here.
        /// </summary>
        internal bool ValidateFields()
        {
            ValidateFirstName();
            ValidateLastName();
            ValidatePhone();
            ValidateEmailAddress();
            ValidateConfirmEmail();

            return FieldsAreValid;
        }

        /// <summary>
        /// Any validation failure returns silently, and the error texts raised by ValidateFields
        /// show what is wrong.
        /// </summary>
        private async Task SaveChanges()
        {
            try
            {
                if (!ValidateFields())
                {
                    return;
                }

                // Names go out as stored, already trimmed by their validators, and the email is
                // trimmed again here.
                var personalInformationParams = new PersonalInformationParams
                {
                    Id = _personalInfo.Id,
                    FirstName = FirstName,
                    LastName = LastName,
                    CellPhone = Phone,
                    Email = EmailAddress?.Trim()
                };

                _personalInformation = new PersonalInformation(personalInformationParams);

                if (CheckIfThereIsCreateProcess())
                {
                    // CreateForApplyForJob maps to ApplyForJob, and any other create mode
                    // maps to Create.
                    var setupAccountParameters = new SetupAccountParameters(
                        TellUsMoreInformationType == TellUsMoreInformationType.CreateForApplyForJob
                            ? SetupAccountCode.ApplyForJob
                            : SetupAccountCode.Create, personalInformationParams, _countrySeekingWorkIn);
                    // Waits for the bool returned by SetupAccountViewModel; only true closes this
                    // screen, and false leaves the user here to edit.
                    var result = await ShowViewModelWithResultAndCustomParameters<SetupAccountViewModel, bool>(
                        SetupAccountParameters.RequestCode, setupAccountParameters);

                    if (result)
                    {
                        CloseWithResult(this, TellUsMoreParameters.RequestCode, result);
                    }
                }
                else
                {
                    var processDialogId =
                        ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("PleaseWait")));
                    var saveResponse = await DataContext.ProfileService.SavePersonalInformation(personalInformationParams);
                    ProcessHUDService.HideDialog(processDialogId);

                    // A response of type Cached counts as saved, so it also gets the Saved dialog
                    // and the return.
                    if (saveResponse.Succeed || saveResponse.Type == ResponseType.Cached)
                    {
                        await ProcessHUDService.ShowDialogAsync(
                            new AsyncOkDialogParameters(GetTranslation("Saved")));
                        GoBack();
                    }
                    else
                    {
                        var instabugErrorData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), saveResponse.Error);

                        var dialogParametersBuilder = new AsyncErrorDialogParametersBuilder()
                            .AddError(saveResponse.Error)
                            .AddInstabugErrorData(instabugErrorData);

                        await ProcessHUDService.ShowDialogAsync(dialogParametersBuilder.Build());
                    }
                }
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Two information types count as create mode, and the header, button title, field enabling
        /// and save path all follow this check.
        /// </summary>
        private bool CheckIfThereIsCreateProcess() =>
            TellUsMoreInformationType.Equals(TellUsMoreInformationType.CreatePersonalInformation) ||
            TellUsMoreInformationType.Equals(TellUsMoreInformationType.CreateForApplyForJob);
    }
}
