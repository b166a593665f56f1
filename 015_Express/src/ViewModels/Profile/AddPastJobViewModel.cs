/*
 * Drives a form that adds or edits one work-history entry of a profile. Prepare reads an
 * AddPastJobParameter, picks the Adding or Editing mode, copies an existing entry into the bound
 * text properties when editing, and then calls InitializeFields to set the starting validity and
 * required flags. Each text property clamps its input as it is set. A matching Validate command
 * recomputes that field's validity flag, raises its error text and trims the stored value.
 * SaveEnabled only checks that the required fields are not blank; the full regex checks run in
 * DoSave through ValidateFields. Dates come from a shared month/year picker whose callback writes
 * the chosen text back into the start or end date.
 */
using Express.Configuration;
using Express.Exceptions;
using Express.Extensions;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Plugin.Fingerprint.Exceptions;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.CustomAttributes;
using Express.Enumerations;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Interfaces.Security;
using Express.Interfaces.Security.Cryptography;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.WorkHistory;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.Services.Data.Helpers;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using Serilog;


namespace Express.ViewModels.Profile
{
    using Express.Core.Services.Data;

    /// <summary>
    /// The screen name is supplied at runtime through RuntimeDefinedScreenName, which returns
    /// ViewTitle, so it follows the Adding or Editing mode set in Prepare.
    /// </summary>
    [ScreenName("RuntimeDefined")]
    public class AddPastJobViewModel : SaveProfileInfoBaseViewModel, IDatePickerCommonFunction, IRuntimeDefinableScreenName
    {
        #region members

        /// <summary>
        /// Set only in Prepare from the navigation parameter; it chooses the title, the create or
        /// update call in DoSave, and DeleteVisible.
        /// </summary>
        private ProfileSectionStatus _profileSectionStatus;
        private MonthYearDatePickerViewModel _monthYearPickerViewModel;
        /// <summary>
        /// Adding mode gets a fresh WorkHistory, and Editing mode gets the passed entry or a fresh
        /// one when none was passed. With any other status it stays null, which the save builders
        /// cover with Id = -1.
        /// </summary>
        private IWorkHistory _workHistory;
        private string _companyNameValue;
        private string _cityNameValue;
        private string _phoneNameValue;
        private string _startingJobTitleNameValue;
        private string _dutiesNameValue;
        /// <summary>
        /// The backing fields from here down start as empty strings, while the ones above stay null
        /// until Prepare fills them in Editing mode.
        /// </summary>
        private string _companyProductsServiceNameValue = string.Empty;
        private string _endingJobTitleNameValue = string.Empty;
        private string _timeInLastPositionValue = string.Empty;
        private string _startingJobPayValue = string.Empty;
        private string _endingJobPayValue = string.Empty;
        private string _reasonForLeavingNameValue = string.Empty;
        private string _supervisorsNameNameValue = string.Empty;
        private string _supervisorsTitleNameValue = string.Empty;
        /// <summary>
        /// A new entry allows contact by default; Editing mode overwrites this with the stored
        /// ContactAllowance.
        /// </summary>
        private bool _allowToContact = true;
        /// <summary>
        /// Written through the property in the constructor, but written directly in Prepare so that
        /// loading an entry does not trigger the setter, which clears the end date.
        /// </summary>
        private bool _currentlyEmployedFlag;
        private bool _isJobPayVisible;
        private string _startDateString;
        private string _endDateString;
        private string _state;
        private DatePickerSelection? _currentDateSelection;

        #endregion

        #region constructor

        public AddPastJobViewModel(
            IDataContext dataContext,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IAccountService accountService)
            : base(
                dataContext,
                logger,
                analyticsService,
                settingsService,
                parameterService,
                processHUDService,
                navigationService,
                accountService)
        {
            // Every command is created once here and keeps the same instance for the view model's
            // lifetime.
            CloseCommand = new MvxCommand(DoClose);
            // Passes the current start date text so the shared picker is set up with the value
            // already in the field.
            DisplayStartDateCommand = new MvxCommand(() => ShowMonthYearPicker(DatePickerSelection.StartDate, StartDateString));
            // The second lambda disables the end-date picker while CurrentlyEmployedFlag is true;
            // the flag's setter raises a change notification for this command's property.
            DisplayEndDateCommand = new MvxCommand(() => ShowMonthYearPicker(DatePickerSelection.EndDate, EndDateString), () => !CurrentlyEmployedFlag);
            SaveCommand = new MvxAsyncCommand(async () => await DoSave());
            DeleteCommand = new MvxAsyncCommand(DoDelete);
            ToggleCurrentlyEmployedCommand = new MvxCommand(ToggleCurrentlyEmployed);
            HideDatePickerCommand = new MvxCommand(HideDatePicker);
            ValidateCompanyNameCommand = new MvxCommand(ValidateCompanyName);
            ValidateCityNameCommand = new MvxCommand(ValidateCityName);
            ValidateStateNameCommand = new MvxCommand(ValidateStateName);
            ValidatePhoneNameCommand = new MvxCommand(ValidatePhoneName);
            ValidateCompanyProductsServiceCommand = new MvxCommand(ValidateCompanyProductsService);
            ValidateEndingJobPayCommand = new MvxCommand(ValidateEndingJobPay);
            ValidateEndingJobTitleCommand = new MvxCommand(ValidateEndingJobTitle);
            ValidateStartingJobPayCommand = new MvxCommand(ValidateStartingJobPay);
            ValidateStartingJobTitleCommand = new MvxCommand(ValidateStartingJobTitle);
            ValidateTimeInLastPositionCommand = new MvxCommand(ValidateTimeInLastPosition);
            ValidateDutiesCommand = new MvxCommand(ValidateDuties);
            ValidateReasonForLeavingCommand = new MvxCommand(ValidateReasonForLeaving);
            ValidateSupervisorsNameCommand = new MvxCommand(ValidateSupervisorsName);
            ValidateSupervisorsTitleNameCommand = new MvxCommand(ValidateSupervisorsTitleName);
            ValidateEndDateCommand = new MvxCommand(ValidateEndDate);
            ValidateStartDateCommand = new MvxCommand(ValidateStartDate);

            // Goes through the setter on purpose: the end date is cleared, marked valid and not
            // required, so a new entry starts as a current job with no end date.
            CurrentlyEmployedFlag = true;
        }

        /// <summary>
        /// Called with the navigation parameter; it must run before the form is used, because it
        /// sets the mode and calls InitializeFields.
        /// </summary>
        public override void Prepare(object parameters)
        {
            // Any other parameter type returns at once, so neither the mode nor the flags set by
            // InitializeFields are applied.
            if (!(parameters is AddPastJobParameter addPastJobParameter))
            {
                return;
            }


            // The pay fields are shown only when the country being sought is not the one with the
            // United States id.
            IsJobPayVisible = addPastJobParameter.CountrySeekingWorkIn.Id != AddressConstants.UnitedStatesId;

            _profileSectionStatus = addPastJobParameter.ProfileSectionStatus;
            if (_profileSectionStatus == ProfileSectionStatus.Adding)
            {
                _workHistory = new Express.Core.Models.Profile.WorkHistory();
            }

            // The two status checks are separate ifs, so a status that is neither Adding nor
            // Editing leaves every field empty and _workHistory null.
            if (_profileSectionStatus == ProfileSectionStatus.Editing)
            {
                _workHistory = addPastJobParameter.WorkHistory ?? new Express.Core.Models.Profile.WorkHistory();

                CompanyNameValue = _workHistory.CompanyName ?? string.Empty;
                CityValue = _workHistory.CompanyCity ?? string.Empty;
                // Free-text state wins; when it is empty, the name of the structured CompanyState
                // is used, and when that is missing too the field becomes an empty string.
                State = !string.IsNullOrEmpty(_workHistory.CompanyStateText) ? _workHistory.CompanyStateText : _workHistory.CompanyState?.Name ?? string.Empty;
                PhoneValue = _workHistory.CompanyPhone ?? string.Empty;
                CompanyProductsServiceValue = _workHistory.CompanyProductsServices ?? string.Empty;
                StartingJobTitleValue = _workHistory.StartingJobTitle ?? string.Empty;
                EndingJobTitleValue = _workHistory.EndingJobTitle ?? string.Empty;
                TimeInLastPositionValue = _workHistory.TimeInLastPosition ?? string.Empty;
                StartingJobPayValue = _workHistory.StartingJobPay ?? string.Empty;
                EndingJobPayValue = _workHistory.EndingJobPay ?? string.Empty;
                DutiesValue = _workHistory.Duties ?? string.Empty;
                ReasonForLeavingValue = _workHistory.ReasonForLeaving ?? string.Empty;
                SupervisorsNameValue = _workHistory.SupervisorName ?? string.Empty;
                SupervisorsTitleValue = _workHistory.SupervisorTitle ?? string.Empty;
                AllowToContact = _workHistory.ContactAllowance;

                // Dates go through their setters so they are clamped to MaxDateStringLength like
                // user input.
                StartDateString = _workHistory.FromDate;
                EndDateString = _workHistory.ToDate;
                // A blank stored ToDate means the job is current. The field is set directly
                // because the property setter would wipe the end date just loaded;
                // IsEndDateRequired is then derived from it by UpdateEndDateState inside
                // InitializeFields.
                _currentlyEmployedFlag = string.IsNullOrWhiteSpace(EndDateString);
                RaisePropertyChanged(() => StartDateString);
                RaisePropertyChanged(() => EndDateString);
            }

            // Must come after the currently-employed flag is settled, since UpdateEndDateState
            // reads it to decide whether an end date is required.
            InitializeFields();
        }
        #endregion
        #region properties

        /// <summary>
        /// Every status other than Adding, including an unset one, gets the edit title.
        /// </summary>
        public string ViewTitle => _profileSectionStatus != ProfileSectionStatus.Adding ? GetTranslation("EditEmployer") : GetTranslation("AddEmployer");
        public string RuntimeDefinedScreenName => ViewTitle;
        public string CompanyName => GetTranslation("CompanyName");
        public string CityName => GetTranslation("City");
        public string CountryName => GetTranslation("Country");
        public string PhoneName => GetTranslation("Phone");
        public string CompanyProductsServiceName => GetTranslation("CompanyProductsService");
        public string StartingJobTitleName => GetTranslation("StartingJobTitle");
        /// <summary>
        /// The label for the ending-title field switches between current and ending wording; the
        /// CurrentlyEmployedFlag setter raises this property so the label follows the toggle.
        /// </summary>
        public string EndingJobTitleName => CurrentlyEmployedFlag ? GetTranslation("CurrentJobTitle") : GetTranslation("EndingJobTitle");
        public string TimeInLastPositionName => GetTranslation("TimeInLastPosition");
        public string StartingJobPayTitle => GetTranslation("StartingJobPay");
        public string EndingJobPayTitle => GetTranslation("EndingJobPay");
        public string DutiesName => GetTranslation("Duties");
        public string ReasonForLeavingName => GetTranslation("ReasonForLeaving");
        public string SupervisorsNameName => GetTranslation("SupervisorsName");
        public string SupervisorsTitleName => GetTranslation("SupervisorsTitle");
        public string SelectToAllow => GetTranslation("SelectToAllowUsToContactThisEmployer");
        public string DeleteJob => GetTranslation("DeleteEmployer");
        public string Save => GetTranslation("Save");
        public string StartDateName => GetTranslation("StartDate");
        public string EndDateName => GetTranslation("EndDate");
        public string ListButtonText => GetTranslation("Back");
        public ICommand CloseCommand { get; }
        public ICommand DisplayStartDateCommand { get; }
        public ICommand DisplayEndDateCommand { get; }
        public ICommand HideDatePickerCommand { get; }

        public ICommand SaveCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand ToggleCurrentlyEmployedCommand { get; }

        public MonthYearDatePickerViewModel MonthYearPickerViewModel
        {
            get => _monthYearPickerViewModel;
            set => SetProperty(ref _monthYearPickerViewModel, value);
        }

        /// <summary>
        /// Replacing the entry raises change notifications for every property, but it does not copy
        /// the entry's values into the text fields the way Prepare does.
        /// </summary>
        public IWorkHistory WorkHistory
        {
            get => _workHistory;
            set
            {
                _workHistory = value;
                RaiseAllPropertiesChanged();
            }
        }

        public string CompanyNameValue
        {
            get => _companyNameValue;
            set
            {
                // Also raises SaveEnabled because company name is one of the four inputs
                // SaveEnabled checks; only the company name, ending title, duties and end date
                // setters do this.
                _companyNameValue = value.LimitLength(ValidationConfiguration.CompanyNamePatternMaxLength);
                RaisePropertyChanged(() => CompanyNameValue);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public ICommand ValidateCompanyNameCommand { get; set; }

        /// <summary>
        /// Validity is computed on the untrimmed text, then the error text is re-raised, and only
        /// then is the backing field trimmed; the value is re-announced only when TrimField returns
        /// true.
        /// </summary>
        private void ValidateCompanyName()
        {
            IsCompanyNameValid = IsCompanyNameValueValid;
            RaisePropertyChanged(() => IsCompanyNameValid);
            RaisePropertyChanged(() => CompanyNameFormFieldErrorText);
            if (TrimField(ref _companyNameValue))
            {
                RaisePropertyChanged(() => CompanyNameValue);
            }
        }


        public string CityValue
        {
            get => _cityNameValue;
            set
            {
                _cityNameValue = value.LimitLength(ValidationConfiguration.CityPatternMaxLength);
                RaisePropertyChanged(() => CityValue);
            }
        }

        public ICommand ValidateCityNameCommand { get; set; }

        /// <summary>
        /// City is optional: blank text is valid, and any other text must match CityPattern.
        /// </summary>
        private void ValidateCityName()
        {
            IsCityValid = IsCityValueValid;
            RaisePropertyChanged(() => IsCityValid);
            RaisePropertyChanged(() => CityFormFieldErrorText);
            if (TrimField(ref _cityNameValue))
            {
                RaisePropertyChanged(() => CityValue);
            }
        }

        public ICommand ValidateStateNameCommand { get; set; }

        /// <summary>
        /// Works on the _state backing field directly, so the trim skips State's length clamp.
        /// </summary>
        private void ValidateStateName()
        {
            IsStateValid = IsStateValueValid;
            RaisePropertyChanged(() => IsStateValid);
            RaisePropertyChanged(() => StateFormFieldErrorText);
            if (TrimField(ref _state))
            {
                RaisePropertyChanged(() => State);
            }
        }

        public string PhoneValue
        {
            get => _phoneNameValue;
            set
            {
                // Unlike the other fields, phone input is reformatted by FormatPhoneNumber instead
                // of being length-clamped.
                _phoneNameValue = value.FormatPhoneNumber();
                RaisePropertyChanged(() => PhoneValue);
            }
        }

        public ICommand ValidatePhoneNameCommand { get; set; }

        /// <summary>
        /// Phone is the only field whose validator does not trim the stored text.
        /// </summary>
        private void ValidatePhoneName()
        {
            IsPhoneValid = IsPhoneValueValid;
            RaisePropertyChanged(() => IsPhoneValid);
            RaisePropertyChanged(() => PhoneFormFieldErrorText);
        }


        public string CompanyProductsServiceValue
        {
            get => _companyProductsServiceNameValue;
            set
            {
                _companyProductsServiceNameValue = value.LimitLength(ValidationConfiguration.EightySignsPatternMaxLength);
                RaisePropertyChanged(() => CompanyProductsServiceValue);
            }
        }

        public ICommand ValidateCompanyProductsServiceCommand { get; set; }

        private void ValidateCompanyProductsService()
        {
            IsCompanyProductsServiceValid = IsCompanyProductsServiceValueValid;
            RaisePropertyChanged(() => IsCompanyProductsServiceValid);
            RaisePropertyChanged(() => CompanyProductFormFieldErrorText);
            if (TrimField(ref _companyProductsServiceNameValue))
            {
                RaisePropertyChanged(() => CompanyProductsServiceValue);
            }
        }

        public string StartingJobTitleValue
        {
            get => _startingJobTitleNameValue;
            set
            {
                _startingJobTitleNameValue = value.LimitLength(ValidationConfiguration.JobTitlePatternMaxLength);
                RaisePropertyChanged(() => StartingJobTitleValue);
            }
        }

        public ICommand ValidateStartingJobTitleCommand { get; set; }

        private void ValidateStartingJobTitle()
        {
            IsStartingJobTitleValid = IsStartingJobTitleValueValid;
            RaisePropertyChanged(() => IsStartingJobTitleValid);
            RaisePropertyChanged(() => StartingJobTitleFormFieldErrorText);
            if (TrimField(ref _startingJobTitleNameValue))
            {
                RaisePropertyChanged(() => StartingJobTitleValue);
            }
        }

        public string EndingJobTitleValue
        {
            get => _endingJobTitleNameValue;
            set
            {
                _endingJobTitleNameValue = value.LimitLength(ValidationConfiguration.JobTitlePatternMaxLength);
                RaisePropertyChanged(() => EndingJobTitleValue);
                // Raises SaveEnabled because the ending job title is required (see
                // InitializeFields) and feeds IsCurrentJobTitleEmpty.
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public ICommand ValidateEndingJobTitleCommand { get; set; }

        private void ValidateEndingJobTitle()
        {
            IsEndingJobTitleValid = IsEndingJobTitleValueValid;
            RaisePropertyChanged(() => IsEndingJobTitleValid);
            RaisePropertyChanged(() => EndingJobTitleFormFieldErrorText);
            if (TrimField(ref _endingJobTitleNameValue))
            {
                RaisePropertyChanged(() => EndingJobTitleValue);
            }
        }

        public string TimeInLastPositionValue
        {
            get => _timeInLastPositionValue;
            set
            {
                _timeInLastPositionValue = value.LimitLength(ValidationConfiguration.TimeInLastPositionPatternMaxLength);
                RaisePropertyChanged(() => TimeInLastPositionValue);
            }
        }

        public ICommand ValidateTimeInLastPositionCommand { get; set; }

        private void ValidateTimeInLastPosition()
        {
            IsTimeInLastPositionValid = IsTimeInLastPositionValueValid;
            RaisePropertyChanged(() => IsTimeInLastPositionValid);
            RaisePropertyChanged(() => TimeInLastPositionFormFieldErrorText);
            if (TrimField(ref _timeInLastPositionValue))
            {
                RaisePropertyChanged(() => TimeInLastPositionValue);
            }
        }

        public string StartingJobPayValue
        {
            get => _startingJobPayValue;
            set
            {
                _startingJobPayValue = value.LimitLength(ValidationConfiguration.JobPayPatternMaxLength);
                RaisePropertyChanged(() => StartingJobPayValue);
            }
        }

        public ICommand ValidateStartingJobPayCommand { get; set; }

        private void ValidateStartingJobPay()
        {
            IsStartingJobPayValid = IsStartingJobPayValueValid;
            RaisePropertyChanged(() => IsStartingJobPayValid);
            RaisePropertyChanged(() => StartingJobPayFormFieldErrorText);
            if (TrimField(ref _startingJobPayValue))
            {
                RaisePropertyChanged(() => StartingJobPayValue);
            }
        }

        public string EndingJobPayValue
        {
            get => _endingJobPayValue;
            set
            {
                _endingJobPayValue = value.LimitLength(ValidationConfiguration.JobPayPatternMaxLength);
                RaisePropertyChanged(() => EndingJobPayValue);
            }
        }

        public ICommand ValidateEndingJobPayCommand { get; set; }

        private void ValidateEndingJobPay()
        {
            IsEndingJobPayValid = IsEndingJobPayValueValid;
            RaisePropertyChanged(() => IsEndingJobPayValid);
            RaisePropertyChanged(() => EndingJobPayFormFieldErrorText);
            if (TrimField(ref _endingJobPayValue))
            {
                RaisePropertyChanged(() => EndingJobPayValue);
            }
        }

        public string DutiesValue
        {
            get => _dutiesNameValue;
            set
            {
                _dutiesNameValue = value.LimitLength(ValidationConfiguration.DutiesPatternMaxLength);
                RaisePropertyChanged(() => DutiesValue);
                // Raises SaveEnabled because duties are required and feed IsDutiesEmpty.
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public ICommand ValidateDutiesCommand { get; set; }

        private void ValidateDuties()
        {
            IsDutiesValid = IsDutiesValueValid;
            RaisePropertyChanged(() => IsDutiesValid);
            RaisePropertyChanged(() => DutiesFormFieldErrorText);
            if (TrimField(ref _dutiesNameValue))
            {
                RaisePropertyChanged(() => DutiesValue);
            }
        }

        /// <summary>
        /// Uses the same DutiesPatternMaxLength as the DutiesValue clamp, so the limit shown to the
        /// user matches the point where input is cut off.
        /// </summary>
        public string DutiesMaxLengthInformation =>
            TextHelper.TextCharLimitInformation(ValidationConfiguration.DutiesPatternMaxLength);


        public string ReasonForLeavingValue
        {
            get => _reasonForLeavingNameValue;
            set
            {
                _reasonForLeavingNameValue = value.LimitLength(ValidationConfiguration.ReasonForLeavingPatternMaxLength);
                RaisePropertyChanged(() => ReasonForLeavingValue);
            }
        }
        public ICommand ValidateReasonForLeavingCommand { get; set; }

        private void ValidateReasonForLeaving()
        {
            IsReasonForLeavingValid = IsReasonForLeavingValueValid;
            RaisePropertyChanged(() => IsReasonForLeavingValid);
            RaisePropertyChanged(() => ReasonForLeavingFormFieldErrorText);
            if (TrimField(ref _reasonForLeavingNameValue))
            {
                RaisePropertyChanged(() => ReasonForLeavingValue);
            }
        }

        public string SupervisorsNameValue
        {
            get => _supervisorsNameNameValue;
            set
            {
                _supervisorsNameNameValue = value.LimitLength(ValidationConfiguration.SupervisorNamePatternMaxLength);
                RaisePropertyChanged(() => SupervisorsNameValue);
            }
        }
        public ICommand ValidateSupervisorsNameCommand { get; set; }
        private void ValidateSupervisorsName()
        {
            IsSupervisorsNameValid = IsSupervisorsNameValueValid;
            RaisePropertyChanged(() => IsSupervisorsNameValid);
            RaisePropertyChanged(() => SupervisorsNameFormFieldErrorText);
            if (TrimField(ref _supervisorsNameNameValue))
            {
                RaisePropertyChanged(() => SupervisorsNameValue);
            }
        }

        public string SupervisorsTitleValue
        {
            get => _supervisorsTitleNameValue;
            set
            {
                _supervisorsTitleNameValue = value.LimitLength(ValidationConfiguration.SupervisorsTitlePatternMaxLength);
                RaisePropertyChanged(() => SupervisorsTitleValue);
            }
        }
        public ICommand ValidateSupervisorsTitleNameCommand { get; set; }
        private void ValidateSupervisorsTitleName()
        {
            IsSupervisorsTitleValid = IsSupervisorsTitleValueValid;
            RaisePropertyChanged(() => IsSupervisorsTitleValid);
            RaisePropertyChanged(() => SupervisorsTitleFormFieldErrorText);
            if (TrimField(ref _supervisorsTitleNameValue))
            {
                RaisePropertyChanged(() => SupervisorsTitleValue);
            }
        }



        public bool AllowToContact
        {
            get => _allowToContact;
            set
            {
                _allowToContact = value;
                RaisePropertyChanged(() => AllowToContact);
            }
        }

        public string CurrentlyEmployedText => GetTranslation("CurrentlyEmployed");

        /// <summary>
        /// Every assignment, true or false, clears EndDateString and resets IsEndDateValid to true.
        /// Turning the flag off and back on therefore throws away a chosen end date.
        /// </summary>
        public bool CurrentlyEmployedFlag
        {
            get => _currentlyEmployedFlag;
            set
            {
                _currentlyEmployedFlag = value;
                EndDateString = string.Empty;
                IsEndDateValid = true;
                RaisePropertyChanged(() => CurrentlyEmployedFlag);
                RaisePropertyChanged(() => EndingJobTitleName);
                RaisePropertyChanged(() => EndDateString);
                RaisePropertyChanged(() => IsEndDateValid);
                RaisePropertyChanged(() => IsEndingJobTitleValid);
                RaisePropertyChanged(() => DisplayEndDateCommand);
                // Example: switching from true to false makes IsEndDateRequired true while
                // EndDateString is empty, so EndDateEmpty returns true and SaveEnabled turns false
                // until an end date is picked.
                UpdateEndDateState();
            }
        }

        public bool IsJobPayVisible
        {
            get => _isJobPayVisible;
            set => SetProperty(ref _isJobPayVisible, value);
        }

        /// <summary>
        /// Each of these helpers is true only when its field is marked required and its text is
        /// null or whitespace, so a field that is not required never blocks SaveEnabled.
        /// </summary>
        private bool IsCompanyNameEmpty()
        {
            return IsCompanyNameRequired && CompanyNameValue.IsNullOrWhiteSpace();
        }

        private bool IsCurrentJobTitleEmpty()
        {
            return IsEndingJobTitleRequired && EndingJobTitleValue.IsNullOrWhiteSpace();
        }

        private bool IsDutiesEmpty()
        {
            return IsDutiesRequired && DutiesValue.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// IsEndDateRequired is the inverse of CurrentlyEmployedFlag (see UpdateEndDateState), so a
        /// blank end date only matters for a past job.
        /// </summary>
        private bool EndDateEmpty()
        {
            return IsEndDateRequired && EndDateString.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// A cheap gate for the Save button that only checks required fields for blanks, without
        /// any regex. Example: company "Acme", duties "Sales", ending title "Clerk" and the job
        /// marked current gives true because no end date is required.
        /// </summary>
        public bool SaveEnabled
        {
            get
            {
                return !IsCompanyNameEmpty() &&
                       !IsDutiesEmpty() &&
                       !IsCurrentJobTitleEmpty() &&
                       !EndDateEmpty();
            }
        }

        /// <summary>
        /// Uses the non-short-circuit &amp; on two bools, so both sides are evaluated, but the
        /// result matches &amp;&amp;: true only when the end date shows error text and is flagged
        /// invalid.
        /// </summary>
        public bool IsEndDateBottomMarginEnabled => !EndDateFormFieldErrorText.IsNullOrEmpty() & !IsEndDateValid;

        /// <summary>
        /// Required fields (company name, duties, ending title, end date) use "not blank AND
        /// matches"; the optional fields below use "blank OR matches", so leaving them empty is
        /// valid.
        /// </summary>
        private bool IsCompanyNameValueValid
        {
            get
            {
                return !CompanyNameValue.IsNullOrWhiteSpace()
                         && Regex.IsMatch(CompanyNameValue, ValidationConfiguration.CompanyNamePattern);
            }
        }

        private bool IsCityValueValid
        {
            get
            {
                return CityValue.IsNullOrWhiteSpace()
                       || Regex.IsMatch(CityValue, ValidationConfiguration.CityPattern);
            }
        }

        private bool IsStateValueValid
        {
            get
            {
                return State.IsNullOrWhiteSpace()
                       || Regex.IsMatch(State, ValidationConfiguration.StatePattern);
            }
        }

        private bool IsDutiesValueValid
        {
            get
            {
                return !DutiesValue.IsNullOrWhiteSpace()
                       && Regex.IsMatch(DutiesValue, ValidationConfiguration.DutiesPattern);
            }
        }

        private bool IsCompanyProductsServiceValueValid
        {
            get
            {
                return CompanyProductsServiceValue.IsNullOrWhiteSpace()
                       || Regex.IsMatch(CompanyProductsServiceValue, ValidationConfiguration.EightySignsPattern);
            }
        }

        private bool IsStartingJobTitleValueValid
        {
            get
            {
                return StartingJobTitleValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(StartingJobTitleValue,
                           ValidationConfiguration.StartingJobTitlePattern);
            }
        }

        private bool IsPhoneValueValid
        {
            get
            {
                return PhoneValue.IsNullOrWhiteSpace() || Regex.IsMatch(PhoneValue, ValidationConfiguration.ValidPhoneNumberPattern);
            }
        }

        private bool IsEndingJobTitleValueValid
        {
            get
            {
                return !EndingJobTitleValue.IsNullOrWhiteSpace()
                       && Regex.IsMatch(EndingJobTitleValue, ValidationConfiguration.JobTitlePattern);
            }
        }

        private bool IsTimeInLastPositionValueValid
        {
            get
            {
                return TimeInLastPositionValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(TimeInLastPositionValue,
                           ValidationConfiguration.TimeInLastPositionPattern);
            }
        }

        private bool IsStartingJobPayValueValid
        {
            get
            {
                return StartingJobPayValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(StartingJobPayValue,
                           ValidationConfiguration.JobPayPattern);
            }
        }

        private bool IsEndingJobPayValueValid
        {
            get
            {
                return EndingJobPayValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(EndingJobPayValue,
                           ValidationConfiguration.JobPayPattern);
            }
        }

        private bool IsReasonForLeavingValueValid
        {
            get
            {
                return ReasonForLeavingValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(ReasonForLeavingValue,
                           ValidationConfiguration.ReasonForLeavingPattern);
            }
        }

        private bool IsSupervisorsNameValueValid
        {
            get
            {
                return SupervisorsNameValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(SupervisorsNameValue,
                           ValidationConfiguration.SupervisorNamePattern);
            }
        }

        private bool IsSupervisorsTitleValueValid
        {
            get
            {
                return SupervisorsTitleValue.IsNullOrWhiteSpace() ||
                       Regex.IsMatch(SupervisorsTitleValue,
                           ValidationConfiguration.SupervisorNamePattern);
            }
        }

        /// <summary>
        /// The start date may be blank; otherwise it must match DatePattern and be no longer than
        /// MaxDateStringLength.
        /// </summary>
        private bool IsStartDateValueValid
        {
            get
            {
                return StartDateString.IsNullOrWhiteSpace() ||
                       (Regex.IsMatch(StartDateString, ValidationConfiguration.DatePattern)
                        && !(StartDateString.Length > ValidationConfiguration.MaxDateStringLength));
            }
        }

        /// <summary>
        /// Unlike the start date, blank fails here; callers OR this with CurrentlyEmployedFlag so
        /// that a current job passes without an end date.
        /// </summary>
        private bool IsEndDateValueValid
        {
            get
            {
                return !EndDateString.IsNullOrWhiteSpace() &&
                       (Regex.IsMatch(EndDateString, ValidationConfiguration.DatePattern)
                        && !(EndDateString.Length > ValidationConfiguration.MaxDateStringLength));
            }
        }

        /// <summary>
        /// Fails only when both strings parse and the start is later than the end; equal dates
        /// pass. A blank or unparsable date makes TryParse fail, so the ordering check passes and
        /// leaves emptiness to IsEndDateValueValid.
        /// </summary>
        private bool IsStartDatePriorToEndDate
        {
            get
            {
                var startDateIsSuccess = DateTime.TryParse(StartDateString, out DateTime startDate);
                var endDateIsSuccess = DateTime.TryParse(EndDateString, out DateTime endDate);
                return !startDateIsSuccess || !endDateIsSuccess || startDate <= endDate;
            }
        }

        /// <summary>
        /// These validity flags are plain auto-properties with no notification of their own; each
        /// Validate method raises the change itself after assigning.
        /// </summary>
        public bool IsCompanyNameValid { get; set; }

        public bool IsCityValid { get; set; }

        public bool IsStateValid { get; set; }

        public bool IsDutiesValid { get; set; }

        public bool IsCompanyProductsServiceValid { get; set; }

        public bool IsStartingJobTitleValid { get; set; }

        public bool IsPhoneValid { get; set; }

        public bool IsEndingJobTitleValid { get; set; }

        public bool IsTimeInLastPositionValid { get; set; }

        public bool IsStartingJobPayValid { get; set; }

        public bool IsEndingJobPayValid { get; set; }

        public bool IsReasonForLeavingValid { get; set; }

        public bool IsSupervisorsNameValid { get; set; }

        public bool IsSupervisorsTitleValid { get; set; }

        public bool IsStartDateValid { get; set; }

        public bool IsEndDateValid { get; set; }

        /// <summary>
        /// The required flags are set once in InitializeFields; only IsEndDateRequired changes
        /// later, through UpdateEndDateState.
        /// </summary>
        public bool IsCompanyNameRequired { get; set; }

        public bool IsCityRequired { get; set; }

        public bool IsStateRequired { get; set; }

        public bool IsDutiesRequired { get; set; }

        public bool IsCompanyProductsServiceRequired { get; set; }

        public bool IsStartingJobTitleRequired { get; set; }

        public bool IsPhoneRequired { get; set; }

        public bool IsEndingJobTitleRequired { get; set; }

        public bool IsTimeInLastPositionRequired { get; set; }

        public bool IsStartingJobPayRequired { get; set; }

        public bool IsEndingJobPayRequired { get; set; }

        public bool IsReasonForLeavingRequired { get; set; }

        public bool IsSupervisorsNameRequired { get; set; }

        public bool IsSupervisorsTitleRequired { get; set; }

        public bool IsStartDateRequired { get; set; }

        public bool IsEndDateRequired { get; set; }

        /// <summary>
        /// Each error text passes the raw backing field to TranslationIfEmpty. The view sees a new
        /// text only when the matching Validate method raises it.
        /// </summary>
        public string CompanyNameFormFieldErrorText => TranslationIfEmpty(_companyNameValue);

        public string CityFormFieldErrorText => TranslationIfEmpty(_cityNameValue);

        public string StateFormFieldErrorText => TranslationIfEmpty(_state);

        public string PhoneFormFieldErrorText => TranslationIfEmpty(_phoneNameValue);

        public string CompanyProductFormFieldErrorText => TranslationIfEmpty(_companyProductsServiceNameValue);

        public string StartDateFormFieldErrorText => TranslationIfEmpty(_startDateString);

        /// <summary>
        /// An ordering failure takes precedence, so a start date after the end date shows that
        /// message instead of the emptiness-based text.
        /// </summary>
        public string EndDateFormFieldErrorText => !IsStartDatePriorToEndDate ? GetTranslation("EndDateMustBeAfterStart") : TranslationIfEmpty(_endDateString);

        public string StartingJobTitleFormFieldErrorText => TranslationIfEmpty(_startingJobTitleNameValue);

        public string StartingJobPayFormFieldErrorText => TranslationIfEmpty(_startingJobPayValue);

        public string EndingJobTitleFormFieldErrorText => TranslationIfEmpty(_endingJobTitleNameValue);

        public string EndingJobPayFormFieldErrorText => TranslationIfEmpty(_endingJobPayValue);

        public string TimeInLastPositionFormFieldErrorText => TranslationIfEmpty(_timeInLastPositionValue);

        public string DutiesFormFieldErrorText => TranslationIfEmpty(_dutiesNameValue);

        public string ReasonForLeavingFormFieldErrorText => TranslationIfEmpty(_reasonForLeavingNameValue);

        public string SupervisorsNameFormFieldErrorText => TranslationIfEmpty(_supervisorsNameNameValue);

        public string SupervisorsTitleFormFieldErrorText => TranslationIfEmpty(_supervisorsTitleNameValue);

        /// <summary>
        /// Marks every field valid so that no errors show before the user edits anything. Company
        /// name, ending job title and duties are the only fields marked required here; whether the
        /// end date is required comes from UpdateEndDateState.
        /// </summary>
        private void InitializeFields()
        {
            IsCompanyNameValid = true;
            IsCompanyNameRequired = true;

            IsCityValid = true;
            IsCityRequired = false;

            IsStateValid = true;
            IsStateRequired = false;

            IsPhoneValid = true;
            IsPhoneRequired = false;

            IsCompanyProductsServiceValid = true;
            IsCompanyProductsServiceRequired = false;

            IsStartingJobTitleValid = true;
            IsStartingJobTitleRequired = false;

            IsEndingJobTitleValid = true;
            IsEndingJobTitleRequired = true;

            IsTimeInLastPositionValid = true;
            IsTimeInLastPositionRequired = false;

            IsStartingJobPayValid = true;
            IsStartingJobPayRequired = false;

            IsEndingJobPayValid = true;
            IsEndingJobPayRequired = false;

            IsDutiesValid = true;
            IsDutiesRequired = true;

            IsReasonForLeavingValid = true;
            IsReasonForLeavingRequired = false;

            IsSupervisorsNameValid = true;
            IsSupervisorsNameRequired = false;

            IsSupervisorsTitleValid = true;
            IsSupervisorsTitleRequired = false;

            IsStartDateValid = true;
            IsStartDateRequired = false;

            IsEndDateValid = true;

            UpdateEndDateState();
        }

        /// <summary>
        /// Keeps the end-date requirement tied to the employment flag and raises every property
        /// that depends on it, including SaveEnabled through EndDateEmpty.
        /// </summary>
        private void UpdateEndDateState()
        {
            IsEndDateRequired = !CurrentlyEmployedFlag;
            RaisePropertyChanged(() => IsEndDateValid);
            RaisePropertyChanged(() => IsEndDateBottomMarginEnabled);
            RaisePropertyChanged(() => IsEndDateRequired);
            RaisePropertyChanged(() => SaveEnabled);
        }

        /// <summary>
        /// Recomputed from the current text values rather than read from the IsXValid flags, so it
        /// reflects the trimming ValidateFields has just done.
        /// </summary>
        public bool FieldsAreValid
        {
            get
            {
                return IsCompanyNameValueValid &&
                       IsCityValueValid &&
                       IsStateValueValid &&
                       IsDutiesValueValid &&
                       IsCompanyProductsServiceValueValid &&
                       IsStartingJobTitleValueValid &&
                       IsPhoneValueValid &&
                       IsEndingJobTitleValueValid &&
                       (CurrentlyEmployedFlag || (!string.IsNullOrWhiteSpace(EndingJobTitleValue) &&
                                                  !string.IsNullOrWhiteSpace(EndDateString))) &&
                       IsTimeInLastPositionValueValid &&
                       IsReasonForLeavingValueValid &&
                       IsSupervisorsNameValueValid &&
                       IsSupervisorsTitleValueValid &&
                       IsStartDateValueValid &&
                       (IsEndDateValueValid || CurrentlyEmployedFlag);
            }
        }

        public bool DeleteVisible => _profileSectionStatus != ProfileSectionStatus.Editing;

        public string StartDateString
        {
            get => _startDateString;
            set
            {
                // Clamped before SetProperty stores it. IsStartDateValid is raised here but only
                // recomputed in ValidateStartDate.
                SetProperty(ref _startDateString, value.LimitLength(ValidationConfiguration.MaxDateStringLength));
                RaisePropertyChanged(() => IsStartDateValid);
                RaisePropertyChanged(() => StartDateString);
            }
        }

        public string EndDateString
        {
            get => _endDateString;
            set
            {
                SetProperty(ref _endDateString, value.LimitLength(ValidationConfiguration.MaxDateStringLength));
                RaisePropertyChanged(() => EndDateString);
                // Raises SaveEnabled because EndDateEmpty reads this value whenever the end date
                // is required.
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public ICommand ValidateEndDateCommand { get; set; }

        private void ValidateEndDate()
        {
            // Valid when the dates are in order and the end date is well formed, or whenever the
            // job is current, which overrides both checks.
            IsEndDateValid = (IsStartDatePriorToEndDate && IsEndDateValueValid) || CurrentlyEmployedFlag;
            RaisePropertyChanged(() => IsEndDateValid);
            RaisePropertyChanged(() => EndDateFormFieldErrorText);
            RaisePropertyChanged(() => IsEndDateBottomMarginEnabled);

            if (TrimField(ref _endDateString))
            {
                RaisePropertyChanged(() => EndDateString);
            }
        }

        public ICommand ValidateStartDateCommand { get; set; }

        private void ValidateStartDate()
        {
            IsStartDateValid = IsStartDateValueValid;
            // A new start date can break or repair the ordering, so the end date's validity is
            // recomputed too, but only when an end date exists. The end-date error text is raised
            // either way.
            if (!EndDateString.IsNullOrWhiteSpace())
            {
                IsEndDateValid = (IsStartDatePriorToEndDate && IsEndDateValueValid) || CurrentlyEmployedFlag;
                RaisePropertyChanged(() => IsEndDateValid);
            }

            RaisePropertyChanged(() => IsEndDateBottomMarginEnabled);
            RaisePropertyChanged(() => IsStartDateValid);
            RaisePropertyChanged(() => StartDateFormFieldErrorText);
            RaisePropertyChanged(() => EndDateFormFieldErrorText);

            if (TrimField(ref _startDateString))
            {
                RaisePropertyChanged(() => StartDateString);
            }
        }

        public string StateOrProvinceLabelText => GetTranslation("State");

        public string State
        {
            get => _state;
            set
            {
                _state = value.LimitLength(ValidationConfiguration.StatePatternMaxLength);
                RaisePropertyChanged(() => State);
            }
        }

        /// <summary>
        /// Null means no picker is open; a value names the date the open picker edits. Each change
        /// also raises IsDatePickerVisible.
        /// </summary>
        public DatePickerSelection? CurrentDateSelection
        {
            get => _currentDateSelection;
            set
            {
                SetProperty(ref _currentDateSelection, value);
                RaisePropertyChanged(() => IsDatePickerVisible);
            }
        }

        public bool IsDatePickerVisible => CurrentDateSelection.HasValue;

        private void ShowMonthYearPicker(DatePickerSelection dateSelection, string monthYearString)
        {
            // Tapping the button of the date already being edited closes the picker instead of
            // reopening it; tapping the other date's button switches the picker to that date.
            if (CurrentDateSelection == dateSelection)
            {
                HideDatePicker();
                return;
            }

            CurrentDateSelection = dateSelection;

            // The single MonthYearPickerViewModel is reused for both dates, so it must be assigned
            // before either date command runs. The UpdateDate callback is replaced on every open
            // so that it captures which date it writes back to.
            MonthYearPickerViewModel.Setup(DatePickerHelper.GetPickerTitle(dateSelection, Logger), monthYearString);
            MonthYearPickerViewModel.UpdateDate = pickedDate => MonthYearPickerViewModel_UpdateDate(pickedDate, dateSelection);
        }

        public void HideDatePicker()
        {
            CurrentDateSelection = null;
        }

        /// <summary>
        /// The picker is hidden first; a blank result leaves the field as it was. Otherwise the
        /// chosen text is stored and validated at once, so ordering errors appear without another
        /// tap.
        /// </summary>
        private void MonthYearPickerViewModel_UpdateDate(string monthYearString, DatePickerSelection dateSelection)
        {
            HideDatePicker();
            if (!string.IsNullOrWhiteSpace(monthYearString))
            {
                switch (dateSelection)
                {
                    case DatePickerSelection.StartDate:
                        StartDateString = monthYearString;
                        ValidateStartDate();
                        break;
                    case DatePickerSelection.EndDate:
                        EndDateString = monthYearString;
                        ValidateEndDate();
                        break;
                    default:
                        Logger.Error("Unhandled date picker selection");
                        break;
                }
            }
        }


        #endregion

        #region methods

        /// <summary>
        /// While a picker is open, Back only closes the picker; otherwise the screen closes with an
        /// empty list under AddPastJobRequestCode.
        /// </summary>
        private void DoClose()
        {
            if (IsDatePickerVisible)
            {
                // Close date picker
                HideDatePickerCommand.Execute(null);
            }
            else
            {
                IEnumerable<IWorkHistory> result = new List<IWorkHistory>();
                CloseWithResult(this, AddPastJobParameter.AddPastJobRequestCode, result);
            }
        }

        /// <summary>
        /// Runs in this order: validate all fields and stop if any is invalid, check credentials,
        /// show a spinner, call create or update depending on the mode, hide the spinner, then show
        /// the success or error dialog. On failure the screen stays open with the user's input
        /// intact.
        /// </summary>
        private async Task DoSave()
        {
            if (!ValidateFields())
            {
                return;
            }

            // Declared outside the try so that the catch block can hide the spinner.
            string progressDialog = null;
            try
            {
                // The save paths always return an empty list to the caller, unlike DoDelete, which
                // returns the service's list.
                IEnumerable<IWorkHistory> result = new List<IWorkHistory>();
                // If the credential check returns false, the screen closes without saving
                // anything.
                if (!await EnsureNewUserCredentials())
                {
                    CloseWithResult(this, AddPastJobParameter.AddPastJobRequestCode, result);
                    return;
                }

                progressDialog = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                switch (_profileSectionStatus)
                {
                    case ProfileSectionStatus.Adding:
                        {
                            var createWorkParams = GetCreateWorkParamsFromFields();
                            Response<IWorkHistoryResponse> response = await DataContext.ProfileService
                                .SaveWorkHistoryMethod(createWorkParams);

                            ProcessHUDService.HideDialog(progressDialog);

                            if (response.Succeed)
                            {
                                // The screen closes only after the user dismisses the "Saved"
                                // dialog.
                                await ProcessHUDService.ShowDialogAsync(
                                    new AsyncOkDialogParameters(GetTranslation("Saved")));

                                CloseWithResult(this, AddPastJobParameter.AddPastJobRequestCode, result);
                            }
                            else
                            {
                                await ShowStandardErrorDialog(response);
                            }

                            break;
                        }

                    case ProfileSectionStatus.Editing:
                        {
                            var updateWorkParams = GetUpdateWorkParamsFromFields();
                            Response<IWorkHistoryResponse> response = await DataContext.ProfileService
                                .UpdateWorkHistoryMethod(updateWorkParams);

                            ProcessHUDService.HideDialog(progressDialog);

                            if (response.Succeed)
                            {
                                await ProcessHUDService.ShowDialogAsync(
                                    new AsyncOkDialogParameters(GetTranslation("Saved")));

                                CloseWithResult(this, AddPastJobParameter.AddPastJobRequestCode, result);
                            }
                            else
                            {
                                await ShowStandardErrorDialog(response);
                            }

                            break;
                        }
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ProcessHUDService.HideDialog(progressDialog);
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// Each per-field validator refreshes its flag and error text and trims its value, so all
        /// errors show at once; the result then comes from FieldsAreValid, evaluated on the trimmed
        /// values.
        /// </summary>
        private bool ValidateFields()
        {
            ValidateCompanyName();
            ValidateCityName();
            ValidateStateName();
            ValidatePhoneName();
            ValidateEndDate();
            ValidateCompanyProductsService();
            ValidateEndingJobPay();
            ValidateStartingJobPay();
            ValidateStartingJobTitle();
            ValidateEndingJobTitle();
            ValidateTimeInLastPosition();
            ValidateDuties();
            ValidateReasonForLeaving();
            ValidateSupervisorsName();
            ValidateSupervisorsTitleName();

            return FieldsAreValid;
        }

        /// <summary>
        /// Copies every field with surrounding whitespace trimmed, using the entry's Id or -1 when
        /// there is no entry. The state text goes into CompanyStateText, not into the structured
        /// state. The update builder below builds the same values into UpdateWorkHistoryParams.
        /// </summary>
        private CreateWorkHistoryParams GetCreateWorkParamsFromFields()
        {
            var createWorkParams = new CreateWorkHistoryParams
            {
                Id = _workHistory?.Id ?? -1,
                CompanyName = CompanyNameValue.Trim(),
                CompanyCity = CityValue?.Trim(),
                CompanyStateText = State?.Trim(),
                CompanyPhone = PhoneValue?.Trim(),
                CompanyProductsServices = CompanyProductsServiceValue?.Trim(),
                FromDate = StartDateString?.Trim(),
                ToDate = EndDateString.Trim(),
                StartingJobTitle = StartingJobTitleValue?.Trim(),
                EndingJobTitle = EndingJobTitleValue.Trim(),
                TimeInLastPosition = TimeInLastPositionValue?.Trim(),
                StartingJobPay = StartingJobPayValue?.Trim(),
                EndingJobPay = EndingJobPayValue?.Trim(),
                Duties = DutiesValue.Trim(),
                ReasonForLeaving = ReasonForLeavingValue?.Trim(),
                SupervisorName = SupervisorsNameValue?.Trim(),
                SupervisorTitle = SupervisorsTitleValue?.Trim(),
                ContactAllowance = AllowToContact
            };

            return createWorkParams;
        }

        private UpdateWorkHistoryParams GetUpdateWorkParamsFromFields()
        {
            var updateWorkParams = new UpdateWorkHistoryParams
            {
                Id = _workHistory?.Id ?? -1,
                CompanyName = CompanyNameValue.Trim(),
                CompanyCity = CityValue?.Trim(),
                CompanyStateText = State?.Trim(),
                CompanyPhone = PhoneValue?.Trim(),
                CompanyProductsServices = CompanyProductsServiceValue?.Trim(),
                FromDate = StartDateString?.Trim(),
                ToDate = EndDateString.Trim(),
                StartingJobTitle = StartingJobTitleValue?.Trim(),
                EndingJobTitle = EndingJobTitleValue.Trim(),
                TimeInLastPosition = TimeInLastPositionValue?.Trim(),
                StartingJobPay = StartingJobPayValue?.Trim(),
                EndingJobPay = EndingJobPayValue?.Trim(),
                Duties = DutiesValue.Trim(),
                ReasonForLeaving = ReasonForLeavingValue?.Trim(),
                SupervisorName = SupervisorsNameValue?.Trim(),
                SupervisorTitle = SupervisorsTitleValue?.Trim(),
                ContactAllowance = AllowToContact
            };

            return updateWorkParams;
        }

        /// <summary>
        /// Removes the entry by its Id with Force set to true. On success the screen closes with
        /// the list the service returns; on failure it shows the standard error dialog and stays
        /// open.
        /// </summary>
        private async Task DoDelete()
        {
            try
            {
                string progressDialog = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Deleting")));
                Response<IEnumerable<IWorkHistory>> response =
                    await DataContext.ProfileService.RemoveWorkHistoryMethod(new RemoveWorkHistoryParams { Id = _workHistory.Id, Force = true });

                ProcessHUDService.HideDialog(progressDialog);
                if (response.Succeed)
                {
                    IEnumerable<IWorkHistory> result = response.Value;
                    CloseWithResult(this, AddPastJobParameter.AddPastJobRequestCode, result);
                }
                else
                {
                    await ShowStandardErrorDialog(response);
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// Goes through the property setter, so every toggle also clears the end date and updates
        /// whether it is required.
        /// </summary>
        private void ToggleCurrentlyEmployed()
        {
            CurrentlyEmployedFlag = !CurrentlyEmployedFlag;
        }

        #endregion
    }
}
