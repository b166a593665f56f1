/*
 * Collects a person's first name, last name, cell phone and email (typed twice) and either saves
 * it as personal information or passes it on to an account-setup screen, depending on the
 * information type it was opened with. Data comes in through Prepare's parameters, or is loaded in
 * Initialize when none was passed, and is pushed through the property setters so that truncation,
 * phone formatting and the phone/email requirement logic all run. The view calls the Validate
 * commands, which set the validity flags and raise change notifications; NextEnabled gates the
 * button. Phone and email depend on each other: a valid one can make the other optional.
 * SaveChanges re-runs every validator, builds PersonalInformationParams, then either opens
 * SetupAccountLegacyViewModel in create flows or saves through ProfileService.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Express.Configuration;
using Express.Extensions;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Models;
using Express.Resources.Languages;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using Express.Core.Services.Data;
using Express.Services.Data.Impl.Dao;
using Express.Services.Data.Impl.Rest;
using Express.ViewModels.Filters;
using Express.ViewModels.Profile;
using Express.MobileApi.Dto.Interfaces.Shared;
using Plugin.Calendars.Abstractions;
using Express.Services.Dialog.Parameters.Events;
using Express.Services.Jobs.Parameters;
using Express.Helpers;
using Serilog;
using Express.CustomAttributes;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace Express.ViewModels
{
    [ScreenName("Tell Us More")]
    public class TellUsMoreLegacyViewModel : BaseViewModel
    {
        /// <summary>
        /// Set only in SaveChanges to the values just submitted, so that OnActivated can refill the
        /// form with them when the screen becomes active again.
        /// </summary>
        private IPersonalInformation _personalInformation;
        
        /// <summary>
        /// Empty outside the two create flows; a header is shown only when
        /// CheckIfThereIsCreateProcess is true.
        /// </summary>
        public string HeaderText
        {
            get
            {
                if (!CheckIfThereIsCreateProcess())
                    return string.Empty;
                return GetTranslation(nameof(TextResource.TellUsAFewThingsAboutYou));
            }
        }
        public string FirstNameLabelText => GetTranslation(nameof(TextResource.FirstName));
        public string LastNameLabelText => GetTranslation(nameof(TextResource.LastName));
        public string PhoneLabelText => GetTranslation(nameof(TextResource.PhoneNumber));
        public string EmailAddressLabelText => GetTranslation(nameof(TextResource.EmailAddress));
        public string ConfirmEmailAddressLabelText => GetTranslation(nameof(TextResource.ConfirmEmailAddress));
        /// <summary>
        /// Shows "Next" in create flows, where saving opens another screen, and "Save" when the
        /// record is saved directly.
        /// </summary>
        public string SaveButtonTitle
        {
            get
            {
                if (!CheckIfThereIsCreateProcess())
                    return GetTranslation(nameof(TextResource.Save));
                return GetTranslation(nameof(TextResource.Next));
            }
        }
        public string OptionalLabelText => GetTranslation(nameof(TextResource.Optional));
        public string InvalidInputLabelText => GetTranslation(nameof(TextResource.InvalidInput));
        public string CancelText => GetTranslation(nameof(TextResource.Cancel));
        public string OrLabelText => GetTranslation(nameof(TextResource.Or));
        public string PhoneNumber => GetTranslation(nameof(TextResource.PhoneNumber));
        public string PreferredContactMethod => GetTranslation(nameof(TextResource.PreferredContactMethod));

        /// <summary>
        /// Outside create flows this is always true; inside them it is true only while the
        /// create-account process status equals Start.
        /// </summary>
        public bool DisableFieldBecauseOfCreatingAccountProcess
        {
            get
            {
                if (CheckIfThereIsCreateProcess())
                    return CreateAccountProcess.CreateAccountProcessStatus.Equals(Profile.CreateAccountProcessStatus.Start);
                return true;
            }
        }
        private readonly IProfileFacade _profileFacade;


        //First Name
        private string _firstName;
        public string FirstName
        {
            get => _firstName;
            set
            {
                // Truncates to the name length limit; NextEnabled is re-raised because it depends
                // on whether the name is blank.
                _firstName = StringExtensions.LimitLength(value, ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => FirstName);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateFirstNameCommand { get; set; }

        /// <summary>
        /// Valid means non-blank and the trimmed value matches the name pattern. Trimming the
        /// stored value happens after the check, and FirstName is re-raised only when TrimField
        /// returns true.
        /// </summary>
        private void ValidateFirstName()
        {
            IsFirstNameValid = !FirstName.IsNullOrWhiteSpace() && Regex.IsMatch(FirstName.Trim(), ValidationConfiguration.ValidNamePattern);
            RaisePropertyChanged(() => IsFirstNameValid);
            RaisePropertyChanged(() => FirstNameFormFieldErrorText);

            if(TrimField(ref _firstName))
            {
                RaisePropertyChanged(() => FirstName);
            }
        }


        //Last Name
        private string _lastName;
        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = StringExtensions.LimitLength(value, ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => LastName);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateLastNameCommand { get; set; }

        /// <summary>
        /// Same rule as ValidateFirstName, applied to the last name.
        /// </summary>
        private void ValidateLastName()
        {
            IsLastNameValid = !LastName.IsNullOrWhiteSpace() && Regex.IsMatch(LastName.Trim(), ValidationConfiguration.ValidNamePattern);
            RaisePropertyChanged(() => IsLastNameValid);
            RaisePropertyChanged(() => LastNameFormFieldErrorText);

            if (TrimField(ref _lastName))
            {
                RaisePropertyChanged(() => LastName);
            }
        }


        //Phone Number
        private string _phone;
        public string Phone
        {
            get => _phone;
            set
            {
                // The formatted value is capped at 255 characters. If the phone matches the
                // pattern and phone is the required contact, email becomes optional: with both
                // required, a valid phone gives IsEmailAddressRequired = false || false = false.
                // If email had already made phone optional, a valid phone leaves email required.
                // Email and confirm are re-validated so their flags match the new requirement.
                _phone = StringExtensions.LimitLength(value.FormatPhoneNumber(), 255);

                var isValidPhone = IsPhonePatternValid();
                IsEmailAddressRequired = !isValidPhone || !IsPhoneRequired;
                IsConfirmEmailAddressRequired = IsEmailAddressRequired;

                if (isValidPhone)
                {
                    ValidateEmailAddress();
                    ValidateConfirmEmail();
                }

                RaisePropertyChanged(() => Phone);
                RaisePropertyChanged(() => IsEmailAddressRequired);
                RaisePropertyChanged(() => IsConfirmEmailAddressRequired);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidatePhoneCommand { get; set; }

        /// <summary>
        /// Blank phone is valid only when phone is not required, and email becomes required. A
        /// valid, required phone makes email and confirm optional and re-validates email. That call
        /// cannot come back here, because email is no longer required, and ValidateEmailAddress
        /// only calls ValidatePhone when email is both valid and required.
        /// </summary>
        private void ValidatePhone()
        {
            if (!Phone.IsNullOrWhiteSpace())
            {
                IsPhoneValid = IsPhonePatternValid();

                if (IsPhoneValid && IsPhoneRequired)
                {
                    IsEmailAddressRequired = false;
                    IsConfirmEmailAddressRequired = false;

                    ValidateEmailAddress();
                }
                else
                {
                    IsEmailAddressRequired = true;
                    IsConfirmEmailAddressRequired = true;
                }
            }
            else
            {
                IsPhoneValid = !IsPhoneRequired;
                IsEmailAddressRequired = true;
                IsConfirmEmailAddressRequired = true;
            }

            RaisePropertyChanged(() => IsPhoneValid);
            RaisePropertyChanged(() => IsEmailAddressRequired);
            RaisePropertyChanged(() => IsConfirmEmailAddressRequired);
            RaisePropertyChanged(() => PhoneFormFieldErrorText);
            RaisePropertyChanged(() => NextEnabled);
        }

        /// <summary>
        /// Pattern is not required, so a pattern test is made.
        /// </summary>
        /// <returns>Boolean.</returns>
        private bool IsPhonePatternValid()
        {
            // Unlike the email check, the formatted phone is matched without trimming.
            return !Phone.IsNullOrWhiteSpace() && Regex.IsMatch(Phone, ValidationConfiguration.ValidPhoneNumberPattern);
        }


        //Email Address
        private string _emailAddress;
        /// <summary>
        /// Mirror of the Phone setter. A valid email that is the required contact makes phone
        /// optional and then re-runs ValidatePhone. Otherwise phone stays required. The value is
        /// capped at the email length limit.
        /// </summary>
        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                _emailAddress = StringExtensions.LimitLength(value, ValidationConfiguration.EmailPatternMaxLength);

                var isValidEmailAddress = IsEmailAddressPatternValid();
                IsPhoneRequired = !isValidEmailAddress || !IsEmailAddressRequired;
                
                if (isValidEmailAddress)
                    ValidatePhone();

                RaisePropertyChanged(() => EmailAddress);
                RaisePropertyChanged(() => IsPhoneRequired);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateEmailAddressCommand { get; set; }

        /// <summary>
        /// Blank email is valid only when email is optional, and it makes phone required. A valid,
        /// required email makes phone optional before calling ValidatePhone. Setting that flag
        /// first stops ValidatePhone from calling back, since it only re-validates email when phone
        /// is both valid and required.
        /// </summary>
        private void ValidateEmailAddress()
        {
            if (!EmailAddress.IsNullOrWhiteSpace())
            {
                IsEmailAddressValid = IsEmailAddressPatternValid();

                if (IsEmailAddressValid && IsEmailAddressRequired)
                {
                    IsPhoneRequired = false;
                    ValidatePhone();
                }
                else
                {
                    IsPhoneRequired = true;
                }
            }
            else
            {
                IsEmailAddressValid = !IsEmailAddressRequired;
                IsPhoneRequired = true;
            }

            // Confirm validity depends on EmailAddress, so it is recomputed after every email
            // validation.
            ValidateConfirmEmail();
            RaisePropertyChanged(() => IsPhoneRequired);
            RaisePropertyChanged(() => NextEnabled);
            RaisePropertyChanged(() => EmailAddressFormFieldErrorText);

            // Trimming the stored value comes last, after the pattern check has already used a
            // trimmed copy.
            if (TrimField(ref _emailAddress))
            {
                RaisePropertyChanged(() => EmailAddress);
            }
        }


        /// <summary>
        /// Pattern is not required, so a pattern test is made.
        /// </summary>
        /// <returns>Boolean.</returns>
        private bool IsEmailAddressPatternValid()
        {
            return !EmailAddress.IsNullOrWhiteSpace() && Regex.IsMatch(EmailAddress.Trim(), ValidationConfiguration.ValidEmailAddressPattern);
        }


        //Confirm Email Address
        private string _confirmEmailAddress;
        public string ConfirmEmailAddress
        {
            get => _confirmEmailAddress;
            set
            {
                // Capped at 255 rather than the email limit. EmailAddress is re-raised as well
                // because the pair is shown together.
                _confirmEmailAddress = StringExtensions.LimitLength(value, 255);
                RaisePropertyChanged(() => EmailAddress);
                RaisePropertyChanged(() => ConfirmEmailAddress);
                RaisePropertyChanged(() => NextEnabled);
            }
        }

        public ICommand ValidateConfirmEmailCommand { get; set; }

        /// <summary>
        /// Blank confirmation shows no error. A value that fails the email pattern shows
        /// InvalidInput. Otherwise the stored strings are compared exactly with an ordinal
        /// comparison, and a mismatch shows the confirmation-failed text.
        /// </summary>
        private string GetConfirmEmailAddressFormFieldErrorText()
        {
            if (ConfirmEmailAddress.IsNullOrWhiteSpace())
            {
                return string.Empty;
            }

            if (!Regex.IsMatch(ConfirmEmailAddress.Trim(), ValidationConfiguration.ValidEmailAddressPattern))
            {
                return GetTranslation(nameof(TextResource.InvalidInput));
            }

            if (string.Equals(EmailAddress, ConfirmEmailAddress))
            {
                return string.Empty;
            }

            return GetTranslation(nameof(TextResource.ValidationEmailConfirmFailed));
        }

        private void ValidateConfirmEmail()
        {
            IsConfirmEmailAddressValid = (EmailAddress.IsNullOrWhiteSpace() && ConfirmEmailAddress.IsNullOrWhiteSpace() && !IsConfirmEmailAddressRequired) ||
                (!ConfirmEmailAddress.IsNullOrWhiteSpace() && string.Equals(EmailAddress?.Trim(), ConfirmEmailAddress.Trim()) &&
                Regex.IsMatch(EmailAddress.Trim(), ValidationConfiguration.ValidEmailAddressPattern));

            RaisePropertyChanged(() => ConfirmEmailAddressFormFieldErrorText);
            RaisePropertyChanged(() => IsConfirmEmailAddressFormFieldErrorTextEmpty);
            RaisePropertyChanged(() => IsConfirmEmailAddressValid);
            RaisePropertyChanged(() => IsPhoneValid);
            RaisePropertyChanged(() => NextEnabled);

            if (TrimField(ref _confirmEmailAddress))
            {
                RaisePropertyChanged(() => ConfirmEmailAddress);
            }
        }

        /// <summary>
        /// Both the email flag and the confirm flag must be true, as set by the last validation
        /// run.
        /// </summary>
        private bool IsEmailsValid
        {
            get { return IsEmailAddressValid && IsConfirmEmailAddressValid; }
        }

        /// <summary>
        /// Traced through the branches: a blank phone with valid emails is enough; otherwise a
        /// blank email with a valid phone is enough; otherwise both the emails and the phone must
        /// be valid. For example, phone "555…" with a valid phone flag and an empty email returns
        /// true at the inner return.
        /// </summary>
        internal bool IsPhoneOrEmailAddressValid
        {
            get
            {
                if (!Phone.IsNullOrWhiteSpace() || !IsEmailsValid)
                {
                    if (!EmailAddress.IsNullOrWhiteSpace() || !IsPhoneValid)
                    {
                        return IsEmailsValid && IsPhoneValid;
                    }
                    return true;
                }
                return true;
            }
        }


        // List Visibility
        private bool _isListVisible;

        public bool IsListVisible
        {
            get => _isListVisible;
            set
            {
                _isListVisible = value;
                RaisePropertyChanged(() => IsListVisible);
            }
        }

        //Validations


        //First Name Validations
        public bool IsFirstNameValid { get; set; }

        //Last Name Validations
        public bool IsLastNameValid { get; set; }

        //Required Validations
        public bool IsFirstNameRequired { get; set; }
        /// <summary>
        /// The required and first/last-name validity flags are plain auto-properties, so assigning
        /// them raises nothing. The setters and Validate methods raise IsPhoneRequired,
        /// IsEmailAddressRequired and the others explicitly after changing them.
        /// </summary>
        public bool IsLastNameRequired { get; set; }
        public bool IsPhoneRequired { get; set; }
        public bool IsEmailAddressRequired { get; set; }
        public bool IsConfirmEmailAddressRequired { get; set; }

        //Form Field Error Text
        public string FirstNameFormFieldErrorText => TranslationIfEmpty(_firstName);
        public string LastNameFormFieldErrorText => TranslationIfEmpty(_lastName);
        public string PhoneFormFieldErrorText => TranslationIfEmpty(_phone);
        public string EmailAddressFormFieldErrorText => TranslationIfEmpty(_emailAddress);
        /// <summary>
        /// Only the confirm field has its own message logic, and it is evaluated on every read.
        /// IsConfirmEmailAddressFormFieldErrorTextEmpty re-evaluates it too, which is why
        /// ValidateConfirmEmail raises both.
        /// </summary>
        public string ConfirmEmailAddressFormFieldErrorText => GetConfirmEmailAddressFormFieldErrorText();
        public bool IsConfirmEmailAddressFormFieldErrorTextEmpty => string.IsNullOrEmpty(ConfirmEmailAddressFormFieldErrorText);

        //Phone Validations
        private bool _isPhoneValid;

        /// <summary>
        /// Unlike the auto-property flags, this one raises its own notification on assignment.
        /// </summary>
        public bool IsPhoneValid
        {
            get => _isPhoneValid;
            set
            {
                _isPhoneValid = value;
                RaisePropertyChanged(() => IsPhoneValid);
            }
        }

        //Email Validations
        private bool _isEmailAddressValid;

        public bool IsEmailAddressValid
        {
            get => _isEmailAddressValid;
            set
            {
                _isEmailAddressValid = value;
                RaisePropertyChanged(() => IsEmailAddressValid);
            }
        }

        //Confirm Email Validations
        public bool IsConfirmEmailAddressValid { get; set; }

        /// <summary>
        /// Runs in Prepare after FillData, so it overwrites the requirement flags the setters just
        /// computed. The form therefore starts with no errors shown and with both phone and email
        /// required until the next validation.
        /// </summary>
        private void InitializeFields()
        {
            IsFirstNameValid = true;
            IsLastNameValid = true;
            IsPhoneValid = true;
            IsEmailAddressValid = true;
            IsConfirmEmailAddressValid = true;
            IsFirstNameRequired = true;
            IsLastNameRequired = true;
            IsPhoneRequired = true;
            IsEmailAddressRequired = true;
            IsConfirmEmailAddressRequired = true;
        }

        /// <summary>
        /// Reads only the flags from the last validation run, not the current text, which is why
        /// ValidateFields runs every validator before returning this.
        /// </summary>
        public bool FieldsAreValid => IsFirstNameValid && IsLastNameValid && IsPhoneOrEmailAddressValid;
               
        private bool IsFirstNameEmpty()
        {
            return FirstName.IsNullOrWhiteSpace();
        }

        private bool IsLastNameEmpty()
        {
            return LastName.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// A blank phone counts as empty only while phone is required; the email and confirm checks
        /// below follow the same rule.
        /// </summary>
        private bool IsPhoneEmpty()
        {
            return IsPhoneRequired && Phone.IsNullOrWhiteSpace();
        }

        private bool IsEmailAddressEmpty()
        {
            return IsEmailAddressRequired && EmailAddress.IsNullOrWhiteSpace();
        }

        private bool IsConfirmAddressEmpty()
        {
            return IsConfirmEmailAddressRequired && ConfirmEmailAddress.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// Both names must be non-blank. Then Next is enabled when email and confirm are each
        /// either filled or optional. Otherwise it is enabled only if both are missing while
        /// required and the phone is filled or optional. For example, with names filled, email and
        /// confirm blank and required, and phone "555…", the last line gives true &amp;&amp; true
        /// &amp;&amp; !false = true. With email filled but confirm blank and required, both checks
        /// fail.
        /// </summary>
        public bool NextEnabled
        {
            get
            {
                if (IsFirstNameEmpty() || IsLastNameEmpty())
                {
                    return false;
                }

                if (!IsEmailAddressEmpty() && !IsConfirmAddressEmpty())
                {
                    return true;
                }

                return IsEmailAddressEmpty() && IsConfirmAddressEmpty() && !IsPhoneEmpty();
            }
        }

        /// <summary>
        /// Set from the parameters in Prepare; CheckIfThereIsCreateProcess and SaveChanges branch
        /// on it.
        /// </summary>
        public TellUsMoreInformationType TellUsMoreInformationType;

        /// <summary>
        /// Record the form was filled from; its Id is sent with the save. When Prepare receives
        /// none, Initialize loads it.
        /// </summary>
        private IPersonalInformation _personalInfo;
        private Express.MobileApi.Dto.Interfaces.Shared.ICountry _countrySeekingWorkIn;

        public ICommand GoBackCommand { get; private set; }
        public ICommand SaveCommand { get; private set; }

        /// <summary>
        /// The facade is given this view model's DataContext so its requests share it. The commands
        /// are created once here for the view to bind to.
        /// </summary>
        public TellUsMoreLegacyViewModel(
            IDataContext dataContext,
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService tracker,
            ISettingsService settingsService,
            IParameterService parameterService,
            Interfaces.Dialog.IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
        {
            _profileFacade = profileFacade;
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
        /// Expects a TellUsMoreParameters instance. Fields are filled before InitializeFields, so
        /// the loaded values stay but every validity and requirement flag is reset.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var tellUsMoreParameters = parameters as TellUsMoreParameters;
            _personalInfo = tellUsMoreParameters.PersonalInformation;
            _countrySeekingWorkIn = tellUsMoreParameters.CountrySeekingWorkIn;
            TellUsMoreInformationType = tellUsMoreParameters.InformationType;
            if (_personalInfo != null)
                FillData(_personalInfo);
            InitializeFields();
        }

        /// <summary>
        /// Loads personal information only when Prepare supplied none; any exception from loading
        /// goes to the base handler.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            if (_personalInfo == null)
            {
                try
                {
                    await LoadPersonalInformation();
                }
                catch (Exception exception)
                {
                    await HandleUnhandledServiceException(exception);
                }
            }
        }

        /// <summary>
        /// Restores the last submitted values, if any, each time the screen is activated.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            if (_personalInformation != null)
            {
                FillData(_personalInformation);
            }
        }

        /// <summary>
        /// Closes with false under this screen's request code, so a caller awaiting the result can
        /// tell nothing was completed.
        /// </summary>
        private void GoBack()
        {
            CloseWithResult(this, TellUsMoreParameters.RequestCode, false);
        }

        /// <summary>
        /// Uses the cached request mode and hides the spinner before any error dialog. On failure
        /// _personalInfo stays null, and an error dialog carrying diagnostic data for this screen
        /// is awaited.
        /// </summary>
        private async Task LoadPersonalInformation()
        {
            var dialogToken = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation(nameof(TextResource.Loading))));
            var response = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);
            ProcessHUDService.HideDialog(dialogToken);
            if (response.Succeed)
            {
                _personalInfo = response.Value;
                FillData(response.Value);
            }
            else
            {
               
                var instabugData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);
                AsyncDialogParameters asyncDialogParameters = new AsyncErrorDialogParametersBuilder()
                    .AddError(response.Error)
                    .AddInstabugErrorData(instabugData)
                    .Build();
                await ProcessHUDService.ShowDialogAsync(asyncDialogParameters);
            }
        }

        /// <summary>
        /// Goes through the setters so truncation, phone formatting and the phone/email requirement
        /// logic run. Confirm is set to the same email, so a loaded record already satisfies the
        /// confirmation.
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
        /// Confirm is validated last so it sees the requirement flags settled by the phone and
        /// email checks before it.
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
        /// Returns without any message when validation fails; the field flags set by ValidateFields
        /// show the errors instead. Names are already trimmed by their validators, and email is
        /// trimmed again for the request.
        /// </summary>
        private async Task SaveChanges()
        {
            try
            {
                if (!ValidateFields()) return;

                var parameters = new PersonalInformationParams
                {
                    Id = _personalInfo.Id,
                    FirstName = FirstName,
                    LastName = LastName,
                    CellPhone = Phone,
                    Email = EmailAddress?.Trim()
                };

                // Kept so OnActivated can show the submitted values when this screen is
                // reactivated.
                _personalInformation = new Core.Models.Profile.PersonalInformation(parameters);

                if (CheckIfThereIsCreateProcess())
                {
                    // CreatePersonalInformation maps to the Create code; the other create flow,
                    // CreateForApplyForJob, maps to Setup.
                    var profileParameters = new SetupAccountParameters
                    (
                        TellUsMoreInformationType == TellUsMoreInformationType.CreatePersonalInformation
                            ? SetupAccountCode.Create
                            : SetupAccountCode.Setup,
                        parameters,
                        _countrySeekingWorkIn
                    );

                    // Waits for the setup screen's bool result; this screen closes only when it
                    // returns true, and otherwise stays open for edits.
                    var result = await ShowViewModelWithResultAndCustomParameters<SetupAccountLegacyViewModel, bool>(SetupAccountParameters.RequestCode, profileParameters);

                    if (result)
                        CloseWithResult(this, TellUsMoreParameters.RequestCode, result);
                }
                else
                {
                    var dialogPleaseWaitToken = ProcessHUDService.ShowDialog(
                        new SpinnerDialogParameters(GetTranslation(nameof(TextResource.PleaseWait))));

                    var saveResponse = await DataContext.ProfileService.SavePersonalInformation(parameters);

                    ProcessHUDService.HideDialog(dialogPleaseWaitToken);

                    // A response of type Cached counts as saved, just like a successful one, and
                    // leads to the Saved dialog and then GoBack.
                    if (saveResponse.Succeed || saveResponse.Type == ResponseType.Cached)
                    {
                        //Alert
                        await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation(nameof(TextResource.Saved))));

                        GoBack();
                    }
                    else
                    {
                        var instabugData = InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), saveResponse.Error);
                        AsyncDialogParameters asyncDialogParameters = new AsyncErrorDialogParametersBuilder()
                            .AddError(saveResponse.Error)
                            .AddInstabugErrorData(instabugData)
                            .Build();

                        await ProcessHUDService.ShowDialogAsync(asyncDialogParameters);
                    }
                }
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }

        /// <summary>
        /// True only for the two create flows; every other information type is treated as editing
        /// an existing record.
        /// </summary>
        private bool CheckIfThereIsCreateProcess()
        {
            return TellUsMoreInformationType.Equals(TellUsMoreInformationType.CreatePersonalInformation)
                || TellUsMoreInformationType.Equals(TellUsMoreInformationType.CreateForApplyForJob);
        }
    }

    /// <summary>
    /// Carries the information type, optional existing record and target country into Prepare.
    /// RequestCode identifies this screen's result when it closes.
    /// </summary>
    public class TellUsMoreParameters
    {
        public static readonly string RequestCode = "TellUsMoreCode";

        public TellUsMoreInformationType InformationType { get; set; }
        public IPersonalInformation PersonalInformation { get; set; }

        public ICountry CountrySeekingWorkIn { get; set; }
    }
}
