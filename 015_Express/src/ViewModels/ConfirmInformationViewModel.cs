/*
 * Shows a screen where the user confirms first name, last name, email and phone number before
 * moving on. Init loads cached personal information through the profile facade, or builds a record
 * from social login data when none comes back, and fills the four editable properties from it.
 * Each field has its own validate command that refreshes that field's validity flag. DoNext runs
 * all four checks, requires both names and at least one of email or phone, copies the fields back
 * into the loaded record, saves it and closes the screen. Init must have run first, because DoNext
 * writes into the record Init creates.
 */
namespace Express.ViewModels
{
    using System;
    using System.Text.RegularExpressions;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Express.CustomAttributes;
    using Express.Configuration;
    using Express.Core.Services.Data;
    using Express.Extensions;
    using Express.Interfaces;
    using Express.Interfaces.Dialog;
    using Express.Services.Dialog.Parameters;
    using Express.MobileApi.Dto.Parameters.ApplicationProfile;
    using Express.Models.Authentication;
    using Express.Services.Data.Impl.Rest;
    using Express.Services.Facade;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using Serilog;

    [ScreenName("Confirm Information")]
    public class ConfirmInformationViewModel : BaseViewModel
    {
        private readonly IProfileFacade _profileFacade;

        private PersonalInformationParams _personalInfo;
        private string _firstName, _lastName, _emailAddress, _phoneNumber;

        public ConfirmInformationViewModel(
            IDataContext dataContext,
            IProfileFacade profileFacade,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService)
        {
            _profileFacade = profileFacade;
            // Gives the facade this view model's data context, so the cached lookup in Init reads
            // from the same context that DoNext later saves through.
            _profileFacade.DataContext = DataContext;

            NextCommand = new MvxAsyncCommand(DoNext);
            ValidateNameCommand = new MvxCommand(ValidateName);
            ValidateLastNameCommand = new MvxCommand(ValidateLastName);
            ValidateEmailAddressCommand = new MvxCommand(ValidateEmailAddress);
            ValidatePhoneNumberCommand = new MvxCommand(ValidatePhoneNumber);
        }

        /// <summary>
        /// Any exception from loading or from the setters below is passed to
        /// HandleUnhandledServiceException instead of reaching the caller.
        /// </summary>
        public async Task Init(SocialLoginData socialData)
        {
            try
            {                
                var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var pResponse = await _profileFacade.GetPersonalInformation(CachedRequestMode.Cached);

                // The social login data is used only when the response has no value. For example,
                // a user with no stored profile sees the first name, last name and email supplied
                // by the social provider.
                _personalInfo = pResponse.Value?.Clone() ?? new PersonalInformationParams
                {
                    FirstName = socialData.FirstName,
                    LastName = socialData.LastName,
                    Email = socialData.Email,
                    CellPhone = socialData.PhoneNumber
                };

                // Nulls become empty strings before they reach the setters, which pass every value
                // through string extensions.
                FirstName = _personalInfo.FirstName ?? "";

                LastName = _personalInfo.LastName ?? "";

                EmailAddress = _personalInfo.Email ?? "";

                PhoneNumber = _personalInfo.CellPhone ?? "";

                ProcessHUDService.HideDialog(dialogId);
                // Marks every field valid, so no error is shown before the user edits or taps
                // Next. The flags describe the last validation run, not the current text.
                InitializeFields();
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private void InitializeFields()
        {
            IsNameValid = true;
            IsLastNameValid = true;
            IsEmailAddressValid = true;
            IsPhoneNumberValid = true;
        }

        #region Labels

        public string HeaderText => GetTranslation("ConfirmYourInformation");
        public string FirstNameLabelText => GetTranslation("FirstName");
        public string LastNameLabelText => GetTranslation("LastName");
        public string PhoneNumberLabelText => GetTranslation("PhoneNumber");
        public string EmailAddressLabelText => GetTranslation("EmailAddress");
        public string NextTitle => GetTranslation("Next");

        #endregion

        #region Name

        public string FirstName
        {
            get => _firstName;
            set
            {
                // Text longer than NamePatternMaxLength is cut when it is assigned, so the bound
                // property never holds more than the limit.
                _firstName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => FirstName);
            }
        }

        private void ValidateName()
        {
            // Copies the computed rule into the public flag and raises a change only for the flag.
            // Between calls, IsNameValid can disagree with the current text.
            IsNameValid = IsNameValueValid;
            RaisePropertyChanged(() => IsNameValid);
        }

        public bool IsNameValid { get; private set; }

        /// <summary>
        /// An empty name fails before the regular expression is tried.
        /// </summary>
        private bool IsNameValueValid => !FirstName.IsNullOrEmpty() && Regex.IsMatch(FirstName, ValidationConfiguration.ValidNamePattern);

        #endregion

        #region LastName

        public string LastName
        {
            get => _lastName;
            set
            {
                _lastName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
                RaisePropertyChanged(() => LastName);
            }
        }

        private void ValidateLastName()
        {
            IsLastNameValid = IsLastNameValueValid;
            RaisePropertyChanged(() => IsLastNameValid);
        }

        public bool IsLastNameValid { get; private set; }

        private bool IsLastNameValueValid => !LastName.IsNullOrEmpty() && Regex.IsMatch(LastName, ValidationConfiguration.ValidNamePattern);

        #endregion

        #region EmailAddress

        public string EmailAddress
        {
            get => _emailAddress;
            set
            {
                // Unlike the names, the email is stored exactly as typed, with no length limit.
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        private void ValidateEmailAddress()
        {
            IsEmailAddressValid = IsEmailAddressValueValid;
            RaisePropertyChanged(() => IsEmailAddressValid);
        }

        public bool IsEmailAddressValid { get; private set; }

        private bool IsEmailAddressValueValid => !EmailAddress.IsNullOrEmpty() && Regex.IsMatch(EmailAddress, ValidationConfiguration.ValidEmailAddressPattern);

        #endregion

        #region PhoneNumber

        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                // The number is reformatted on every assignment, so the pattern check at the
                // validator runs against the formatted text, not the raw input.
                _phoneNumber = value.FormatPhoneNumber(StringExtensions.PhoneNumberFormat.Default);
                RaisePropertyChanged(() => PhoneNumber);
            }
        }

        private void ValidatePhoneNumber()
        {
            IsPhoneNumberValid = IsPhoneNumberValueValid;
            RaisePropertyChanged(() => IsPhoneNumberValid);
        }

        public bool IsPhoneNumberValid { get; private set; }

        private bool IsPhoneNumberValueValid => !PhoneNumber.IsNullOrEmpty() && Regex.IsMatch(PhoneNumber, ValidationConfiguration.ValidPhoneNumberPattern);

        #endregion

        /// <summary>
        /// Computed from the current values, not from the flags. Example: "Ann", "Lee", an empty
        /// email and a valid phone gives true; with both email and phone invalid it gives false.
        /// </summary>
        public bool FieldsAreValid => IsNameValueValid && IsLastNameValueValid && (IsEmailAddressValueValid || IsPhoneNumberValueValid);

        public ICommand ValidateNameCommand { get; }
        public ICommand ValidateLastNameCommand { get; }
        public ICommand ValidateEmailAddressCommand { get; }
        public ICommand ValidatePhoneNumberCommand { get; }
        public ICommand NextCommand { get; }

        private bool ValidateFields()
        {
            // All four run, even when an earlier one fails, so every field's error flag is
            // refreshed at once.
            ValidateName();
            ValidateLastName();
            ValidateEmailAddress();
            ValidatePhoneNumber();
            return FieldsAreValid;
        }

        private async Task DoNext()
        {
            if (!ValidateFields())
            {
                return;
            }
            
            // Reached only after validation passes; the edited values overwrite their members of
            // the record loaded in Init, and its other members are kept.
            _personalInfo.FirstName = FirstName;
            _personalInfo.LastName = LastName;
            _personalInfo.Email = EmailAddress;
            _personalInfo.CellPhone = PhoneNumber;

            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("UpdatingPersonalInfo")));
            // The screen closes only after the save completes; a failing save hides the spinner and
            // goes to HandleUnhandledServiceException.
            try
            {
                // The save goes through the data context's profile service directly, not through
                // the facade.
                await DataContext.ProfileService.SavePersonalInformation(_personalInfo);
            }
            catch (Exception e)
            {
                ProcessHUDService.HideDialog(dialogId);
                await HandleUnhandledServiceException(e);
                return;
            }
            // The spinner is hidden before the close starts.
            ProcessHUDService.HideDialog(dialogId);
            await _navigationService.Close(this);
        }
    }
}
