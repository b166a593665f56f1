/*
 * Backs the add/edit screen for one education history entry, either technical training or
 * undergraduate/graduate school, as set by SchoolType. Prepare reads the navigation parameters.
 * When editing, it copies the existing entry's values into the string fields and lookup models,
 * and then InitializeFields works out which fields are required. The user fills dates through a
 * shared month/year picker and picks skill/major and degree/certificate from lookup lists loaded
 * on demand; both overlays are tracked here so pull-to-refresh and the close command can react to
 * them. Per-field Validate commands update validity flags and error texts, SaveEnabled gates the
 * save button, and saving or deleting calls the profile service and closes the screen with a
 * result flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.Core.Models.Profile;
using Express.Core.Models.Shared;
using Express.Core.Services.Data;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.EducationHistory;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.ApplicationProfile.Enums;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services;
using Express.Services.Data;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels.Profile.Education
{
    [ScreenName("RuntimeDefined")]
    public class EducationTrainingGraduateViewModel : SaveProfileInfoBaseViewModel, IDatePickerCommonFunction, IRuntimeDefinableScreenName
    {
        public ICommand HideDatePickerCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public ICommand AddTrainingEducationCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        public ICommand DisplaySkillMajorCommand { get; private set; }

        public ICommand DisplayDegreeCertificationCommand { get; private set; }

        public ICommand HideListCommand { get; private set; }

        public ICommand CurrentSelectionChangedCommand { get; private set; }

        public ICommand DisplayStartDateCommand { get; private set; }

        public ICommand DisplayEndDateCommand { get; private set; }

        public ICommand DisplayCompletionDateCommand { get; private set; }

        /// <summary>
        /// Shared picker. ShowMonthYearPicker reconfigures it and replaces its UpdateDate callback
        /// each time it opens, so a pick is routed to the field that opened it.
        /// </summary>
        public MonthYearDatePickerViewModel MonthYearPickerViewModel
        {
            get => _monthYearPickerViewModel;
            set => SetProperty(ref _monthYearPickerViewModel, value);
        }

        public SchoolType SchoolType
        {
            get => _schoolType;
            set
            {
                _schoolType = value;
                RaisePropertyChanged(() => SchoolType);
            }
        }

        public EducationLevel ItemType
        {
            get => _itemType;
            set
            {
                _itemType = value;
                RaisePropertyChanged(() => ItemType);
            }
        }

        /// <summary>
        /// True only when a start-date error text exists and the start date failed validation, so
        /// the extra margin appears just while the error is shown.
        /// </summary>
        public bool IsStartDateBottomMarginEnabled => !string.IsNullOrEmpty(StartDateFieldErrorText) && !IsStartDateValid;

        /// <summary>
        /// The picker counts as open whenever a date field is selected; HideDatePicker clears the
        /// selection.
        /// </summary>
        public bool IsDatePickerVisible => CurrentDateSelection != null;

        /// <summary>
        /// Pull-to-refresh stays off while either overlay is open; the places that open or close an
        /// overlay raise this property.
        /// </summary>
        public bool IsPullToRefreshEnabled => !IsDatePickerVisible && !IsListVisible;

        /// <summary>
        /// Each of these four checks reports a blocking empty field only when that field is
        /// currently required; an empty field that is not required passes.
        /// </summary>
        private bool IsSchoolNameEmpty()
        {
            return IsSchoolNameRequired && string.IsNullOrWhiteSpace(SchoolNameValue);
        }

        private bool IsStartDateEmpty()
        {
            return IsStartDateRequired && string.IsNullOrWhiteSpace(StartDate);
        }

        private bool IsSkillMajorEmpty()
        {
            return IsSkillMajorValueRequired && string.IsNullOrWhiteSpace(SkillMajorValue);
        }

        private bool IsDegreeCertificationEmpty()
        {
            return IsDegreeRequired && string.IsNullOrWhiteSpace(DegreeCertificationValue);
        }

        /// <summary>
        /// Enables save once every required field has text. It checks emptiness only; format and
        /// date order are checked by ValidateFields when save is pressed. Example: a training entry
        /// with only a certificate chosen makes skill/major not required, so save is enabled
        /// without a skill.
        /// </summary>
        public bool SaveEnabled
        {
            get => !IsSchoolNameEmpty() && !IsStartDateEmpty() && !IsSkillMajorEmpty() && !IsDegreeCertificationEmpty();
        }

        public string SchoolNameValue
        {
            get => _schoolNameValue;
            set
            {
                // The value is cut to the pattern's maximum length on every set, including the
                // value copied from an existing entry in Prepare.
                _schoolNameValue = value.LimitLength(ValidationConfiguration.EightySignsPatternMaxLength);
                RaisePropertyChanged(() => SchoolNameValue);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public ICommand ValidateSchoolNameCommand { get; set; }

        /// <summary>
        /// Validity here comes from the pattern check alone, so IsSchoolNameRequired is not
        /// consulted. Flags are raised before trimming, and the trimmed value is raised again only
        /// when TrimField returns true.
        /// </summary>
        private void ValidateSchoolName()
        {
            IsSchoolNameValid = IsSchoolNameValueValid;
            RaisePropertyChanged(() => IsSchoolNameValid);
            RaisePropertyChanged(() => SchoolNameFormFieldErrorText);
            if (TrimField(ref _schoolNameValue)) RaisePropertyChanged(() => SchoolNameValue);
        }

        public ICommand ValidateSkillMajorCommand { get; set; }

        /// <summary>
        /// Marks the field invalid only when it is required and empty; a field that is not required
        /// is valid even when empty.
        /// </summary>
        private void ValidateSkillMajor()
        {
            if (IsSkillMajorValueRequired)
            {
                IsSkillMajorValid = !string.IsNullOrWhiteSpace(SkillMajorValue);
            }
            else
            {
                IsSkillMajorValid = true;
            }

            RaisePropertyChanged(() => IsSkillMajorValid);
            RaisePropertyChanged(() => SaveEnabled);
        }

        /// <summary>
        /// Both start as valid so no error shows before the first validation.
        /// </summary>
        public bool IsSkillMajorValid { get; set; } = true;

        public bool IsDegreeValid { get; set; } = true;

        /// <summary>
        /// The shown value comes from a different model per school type: training uses the
        /// skill/trade license, and any other type uses the major.
        /// </summary>
        public string SkillMajorValue => SchoolType != SchoolType.Training ? MajorStudiesSubject?.Name : SkillTradeLicense?.Name;

        /// <summary>
        /// Same split as SkillMajorValue: the certificate for training, the degree for any other
        /// type.
        /// </summary>
        public string DegreeCertificationValue => SchoolType != SchoolType.Training ? Degree?.Name : Certificate?.Name;

        public bool ShowDates { get; set; }

        /// <summary>
        /// These default to false, but InitializeFields sets every validity flag to true.
        /// </summary>
        public bool IsSchoolNameValid { get; set; }

        public bool IsStartDateValid { get; set; }

        public bool IsEndDateValid { get; set; }

        public bool IsCompletionDateValid { get; set; }

        /// <summary>
        /// InitializeFields resets the required flags. The skill/major and degree flags are then
        /// recomputed by UpdateSkillMajorValueState and UpdateDegreeState as selections change.
        /// </summary>
        public bool IsSchoolNameRequired { get; set; }

        public bool IsStartDateRequired { get; set; }

        public bool IsEndDateRequired { get; set; }

        public bool IsCompletionDateRequired { get; set; }

        public bool IsSkillMajorValueRequired { get; set; }

        public bool IsDegreeRequired { get; set; }

        /// <summary>
        /// Returns false only when both strings parse as dates and the start is later than the end;
        /// equal dates pass. If either is empty or does not parse, the check passes and format
        /// errors are left to the pattern checks.
        /// </summary>
        private bool IsStartDatePriorToEndDate
        {
            get
            {
                if (DateTime.TryParse(StartDate, out var start) && DateTime.TryParse(EndDate, out var end))
                {
                    return start <= end;
                }

                return true;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, a start date that is not required passes
        /// whatever it holds. A required one must be non-blank, match DatePattern and fit the
        /// maximum length.
        /// </summary>
        private bool IsStartDateValueValid =>
            !IsStartDateRequired || !string.IsNullOrWhiteSpace(StartDate) &&
            Regex.IsMatch(StartDate, ValidationConfiguration.DatePattern) &&
            StartDate.Length <= ValidationConfiguration.MaxDateStringLength;

        /// <summary>
        /// End and completion dates are optional: a blank value passes, otherwise the value must
        /// pass the pattern and length checks.
        /// </summary>
        private bool IsEndDateValueValid =>
            string.IsNullOrWhiteSpace(EndDate) ||
            Regex.IsMatch(EndDate, ValidationConfiguration.DatePattern) &&
            EndDate.Length <= ValidationConfiguration.MaxDateStringLength;

        private bool CompletionDateValueValid =>
            string.IsNullOrWhiteSpace(CompletionDate) ||
            Regex.IsMatch(CompletionDate, ValidationConfiguration.DatePattern) &&
            CompletionDate.Length <= ValidationConfiguration.MaxDateStringLength;

        /// <summary>
        /// The school name must be non-blank and match the eighty-sign pattern; unlike the dates,
        /// no Required flag is consulted.
        /// </summary>
        private bool IsSchoolNameValueValid =>
            !string.IsNullOrWhiteSpace(SchoolNameValue) &&
            Regex.IsMatch(SchoolNameValue, ValidationConfiguration.EightySignsPattern);

        public string ListButtonText => GetTranslation("Back");

        /// <summary>
        /// Error texts are recomputed on every read; the Validate methods raise them so bindings
        /// refresh.
        /// </summary>
        public string SchoolNameFormFieldErrorText => TranslationIfEmpty(_schoolNameValue);

        public string StartDateFieldErrorText => TranslationIfEmpty(_startDate);

        /// <summary>
        /// A start-after-end error takes precedence over the empty-field text for the end date.
        /// </summary>
        public string EndDateFormFieldErrorText => IsStartDatePriorToEndDate ? TranslationIfEmpty(_endDate) : GetTranslation("EndDateMustBeAfterStart");

        public string CompletionDateFormFieldErrorText => TranslationIfEmpty(_completionDate);

        public string SkillMajorFormFieldErrorText => TranslationIfEmpty(SkillMajorValue);

        public string DegreeFormFieldErrorText => TranslationIfEmpty(DegreeCertificationValue);

        /// <summary>
        /// The title, subtitle and label properties below switch on SchoolType and return an empty
        /// string for any value other than Training or Education.
        /// </summary>
        public string ViewTitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("TechnicalTraining");
                    case SchoolType.Education:
                        return GetTranslation("UndergraduateGraduateSchool");
                    default:
                        return string.Empty;
                }
            }
        }

        public string Subtitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("TechnicalTrainingSubtitle");
                    case SchoolType.Education:
                        return GetTranslation("UndergraduateGraduateSchoolSubtitle");
                    default:
                        return string.Empty;
                }
            }
        }

        public string SchoolTitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("VocationalTechnicalSpecialSchool");
                    case SchoolType.Education:
                        return GetTranslation("UndergraduateGraduateSchool");
                    default:
                        return string.Empty;
                }
            }
        }

        public string SkillMajorTitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("SkillTradeLicense");
                    case SchoolType.Education:
                        return GetTranslation("MajorStudiesSubject");
                    default:
                        return string.Empty;
                }
            }
        }

        public string DegreeCertificationTitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("TechDegreeCertifications");
                    case SchoolType.Education:
                        return GetTranslation("UndergradGradDegreeCertifications");
                    default:
                        return string.Empty;
                }
            }
        }

        public string AddButtonTitle => GetTranslation("Save");

        public string DeleteButtonTitle
        {
            get
            {
                switch (SchoolType)
                {
                    case SchoolType.Training:
                        return GetTranslation("DeleteTraining");
                    case SchoolType.Education:
                        return GetTranslation("DeleteUndergradGrad");
                    default:
                        return string.Empty;
                }
            }
        }

        public string StartDateTitle => GetTranslation("StartDate");

        public string EndDateTitle => GetTranslation("EndDate");

        /// <summary>
        /// Any type other than Training shows the graduation label.
        /// </summary>
        public string CompletionDateTitle => SchoolType != SchoolType.Training ? GetTranslation("GraduationDate") : GetTranslation("CompletionDate");

        /// <summary>
        /// Final check when saving. The school name pattern, the three date checks and the date
        /// order must all pass. Education then needs a major, while training or any other type
        /// needs at least one of skill/license or degree/certificate. The degree is not tested here
        /// for education; its emptiness affects only IsDegreeValid and SaveEnabled.
        /// </summary>
        public bool FieldsAreValid
        {
            get
            {
                if (!IsSchoolNameValueValid || !IsStartDateValueValid || !IsEndDateValueValid || !CompletionDateValueValid || !IsStartDatePriorToEndDate)
                {
                    return false;
                }

                if (SchoolType == SchoolType.Education)
                {
                    return !string.IsNullOrWhiteSpace(SkillMajorValue);
                }

                return !string.IsNullOrWhiteSpace(SkillMajorValue) || !string.IsNullOrWhiteSpace(DegreeCertificationValue);
            }
        }

        /// <summary>
        /// Delete is offered only when an existing entry is being edited.
        /// </summary>
        public bool DeleteVisible => ProfileSectionStatus == ProfileSectionStatus.Editing;

        /// <summary>
        /// Title for the list opened last by ShowList, since _displayListType keeps the last
        /// choice.
        /// </summary>
        public string DisplayListTitle => GetListTitle(_displayListType);

        /// <summary>
        /// Resets validity to true and the required flags to their defaults, then recomputes the
        /// skill/major and degree requirement from the current values. Start date is required only
        /// when dates are shown, so ShowDates must be set before this runs. Prepare calls it last
        /// so the recomputation sees values copied from an edited entry.
        /// </summary>
        private void InitializeFields()
        {
            IsSchoolNameValid = true;
            IsSchoolNameRequired = true;
            IsCompletionDateValid = true;
            IsCompletionDateRequired = false;
            IsStartDateValid = true;
            IsStartDateRequired = ShowDates;
            IsEndDateValid = true;
            IsEndDateRequired = false;
            IsDegreeValid = true;
            IsDegreeRequired = true;
            IsSkillMajorValueRequired = true;

            RaisePropertyChanged(() => IsStartDateBottomMarginEnabled);

            UpdateSkillMajorValueState();
            UpdateDegreeState();
        }

        /// <summary>
        /// For training, skill/license and certificate form an either-or pair. If skill is required
        /// and filled, it stays required; otherwise it is required only when no certificate is
        /// chosen. Example: in a new training entry both are empty, so skill is required; choosing
        /// a certificate then makes it not required, and save is enabled with the certificate
        /// alone. Education and any other type always require it.
        /// </summary>
        private void UpdateSkillMajorValueState()
        {
            switch (SchoolType)
            {
                case SchoolType.Training:
                    if (IsSkillMajorValueRequired && !string.IsNullOrWhiteSpace(SkillMajorValue))
                    {
                        IsSkillMajorValueRequired = true;
                    }
                    else
                    {
                        IsSkillMajorValueRequired = string.IsNullOrWhiteSpace(DegreeCertificationValue);
                    }

                    break;
                case SchoolType.Education:
                    IsSkillMajorValueRequired = true;
                    break;
                default:
                    IsSkillMajorValueRequired = true;
                    break;
            }

            RaisePropertyChanged(() => IsSkillMajorValid);
            RaisePropertyChanged(() => IsSkillMajorValueRequired);
            RaisePropertyChanged(() => SaveEnabled);
        }

        /// <summary>
        /// Mirror of UpdateSkillMajorValueState for the degree/certificate field. For training it
        /// stays required while it is required and filled; otherwise it is required only when the
        /// skill/license is empty.
        /// </summary>
        private void UpdateDegreeState()
        {
            switch (SchoolType)
            {
                case SchoolType.Training:
                    if (IsDegreeRequired && !string.IsNullOrWhiteSpace(DegreeCertificationValue))
                    {
                        IsDegreeRequired = true;
                    }
                    else
                    {
                        IsDegreeRequired = string.IsNullOrWhiteSpace(SkillMajorValue);
                    }

                    break;
                case SchoolType.Education:
                    IsDegreeRequired = true;
                    break;
                default:
                    IsDegreeRequired = true;
                    break;
            }

            RaisePropertyChanged(() => IsDegreeRequired);
            RaisePropertyChanged(() => IsDegreeValid);
            RaisePropertyChanged(() => SaveEnabled);
        }

        /// <summary>
        /// The entry being edited, or a new empty one when adding; GetParamsFromFields reads its
        /// Id, and DoDelete reads its Id and ItemType.
        /// </summary>
        public IEducationHistoryItem EducationHistoryItem
        {
            get => _educationHistoryItem;
            set
            {
                _educationHistoryItem = value;
                RaisePropertyChanged(() => EducationHistoryItem);
            }
        }

        public ProfileSectionStatus ProfileSectionStatus
        {
            get => _profileSectionStatus;
            set
            {
                _profileSectionStatus = value;
                RaisePropertyChanged(() => ProfileSectionStatus);
            }
        }

        /// <summary>
        /// Start date is the only date that affects SaveEnabled, since it alone can be required.
        /// </summary>
        public string StartDate
        {
            get => _startDate;
            set
            {
                _startDate = value.LimitLength(ValidationConfiguration.MaxDateStringLength);
                RaisePropertyChanged(() => SaveEnabled);
                RaisePropertyChanged(() => StartDate);
            }
        }

        public ICommand ValidateStartDateCommand { get; set; }

        /// <summary>
        /// End-date validity is recomputed too, because the start-before-end rule depends on both
        /// values; changing the start can clear or raise the end-date error.
        /// </summary>
        private void ValidateStartDate()
        {
            IsStartDateValid = IsStartDateValueValid;
            IsEndDateValid = IsStartDatePriorToEndDate && IsEndDateValueValid;
            RaisePropertyChanged(() => IsStartDateValid);
            RaisePropertyChanged(() => IsEndDateValid);
            RaisePropertyChanged(() => EndDateFormFieldErrorText);
            RaisePropertyChanged(() => StartDateFieldErrorText);
            RaisePropertyChanged(() => IsStartDateBottomMarginEnabled);
            if (TrimField(ref _startDate)) RaisePropertyChanged(() => StartDate);
        }

        public string EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value.LimitLength(ValidationConfiguration.MaxDateStringLength);
                RaisePropertyChanged(() => EndDate);
            }
        }

        public ICommand ValidateEndDateCommand { get; set; }

        /// <summary>
        /// Combines the order check with the format check, so an end date earlier than the start is
        /// marked invalid even when it is well formed.
        /// </summary>
        private void ValidateEndDate()
        {
            IsEndDateValid = IsStartDatePriorToEndDate && IsEndDateValueValid;
            RaisePropertyChanged(() => IsEndDateValid);
            RaisePropertyChanged(() => EndDateFormFieldErrorText);
            if (TrimField(ref _endDate)) RaisePropertyChanged(() => EndDate);
        }

        public string CompletionDate
        {
            get => _completionDate;
            set
            {
                _completionDate = value.LimitLength(ValidationConfiguration.MaxDateStringLength);
                RaisePropertyChanged(() => CompletionDate);
            }
        }

        public ICommand ValidateCompletionDateCommand { get; set; }

        private void ValidateCompletionDate()
        {
            IsCompletionDateValid = CompletionDateValueValid;
            RaisePropertyChanged(() => IsCompletionDateValid);
            RaisePropertyChanged(() => CompletionDateFormFieldErrorText);
            if (TrimField(ref _completionDate)) RaisePropertyChanged(() => CompletionDate);
        }

        public ICommand ValidateDegreeCommand { get; set; }

        /// <summary>
        /// Same rule as ValidateSkillMajor: the field is invalid only when it is required and
        /// empty.
        /// </summary>
        private void ValidateDegree()
        {
            if (IsDegreeRequired)
            {
                IsDegreeValid = !string.IsNullOrWhiteSpace(DegreeCertificationValue);
            }
            else
            {
                IsDegreeValid = true;
            }

            RaisePropertyChanged(() => IsDegreeValid);
            RaisePropertyChanged(() => SaveEnabled);
        }

        /// <summary>
        /// Null means no picker is open; any other value names the date field the picker edits.
        /// </summary>
        public DatePickerSelection? CurrentDateSelection
        {
            get => _currentDateSelection;
            set
            {
                SetProperty(ref _currentDateSelection, value);
                RaisePropertyChanged(() => IsDatePickerVisible);
                RaisePropertyChanged(() => IsPullToRefreshEnabled);
            }
        }

        /// <summary>
        /// Acts as a toggle: tapping the field whose picker is already open closes it. Otherwise it
        /// switches the picker to this field and seeds it with the field's current text. It also
        /// binds the result callback to this dateSelection so a later pick fills the right field.
        /// </summary>
        private void ShowMonthYearPicker(DatePickerSelection dateSelection, string monthYearString)
        {
            if (CurrentDateSelection == dateSelection)
            {
                HideDatePicker();
                return;
            }
            CurrentDateSelection = dateSelection;

            MonthYearPickerViewModel.Setup(DatePickerHelper.GetPickerTitle(dateSelection, Logger), monthYearString);
            MonthYearPickerViewModel.UpdateDate = pickedDate => MonthYearPickerViewModel_UpdateDate(pickedDate, dateSelection);
        }

        public void HideDatePicker()
        {
            CurrentDateSelection = null;
        }

        /// <summary>
        /// Closes the picker first, then stores the pick and validates that field. A blank pick
        /// leaves the field as it was.
        /// </summary>
        private void MonthYearPickerViewModel_UpdateDate(string monthYearString, DatePickerSelection dateSelection)
        {
            HideDatePicker();
            if (!string.IsNullOrWhiteSpace(monthYearString))
            {
                switch (dateSelection)
                {
                    case DatePickerSelection.StartDate:
                        StartDate = monthYearString;
                        ValidateStartDate();
                        break;
                    case DatePickerSelection.EndDate:
                        EndDate = monthYearString;
                        ValidateEndDate();
                        break;
                    case DatePickerSelection.CompletionDate:
                        CompletionDate = monthYearString;
                        ValidateCompletionDate();
                        break;
                    default:
                        Logger.Error("Unhandled date picker selection");
                        break;
                }
            }
        }

        /// <summary>
        /// Any type other than Training reports the graduate screen name.
        /// </summary>
        public string RuntimeDefinedScreenName => SchoolType != SchoolType.Training ? "Undergraduate / Graduate School" : "Technical Training";

        /// <summary>
        /// Which lookup list is open; CurrentSelection and the list title both switch on it.
        /// </summary>
        private enum DisplayList
        {
            SkillMajor,
            DegreeCertification
        }

        /// <summary>
        /// ShowList sets this before the list loads, so CurrentSelection points at the right slot
        /// when CurrentDisplayList is assigned and UpdateSelection runs.
        /// </summary>
        private DisplayList _displayListType;
        private readonly IParameterService _parameterService;
        private IEducationHistoryItem _educationHistoryItem;
        private ProfileSectionStatus _profileSectionStatus;
        private DatePickerSelection? _currentDateSelection;
        
        private MonthYearDatePickerViewModel _monthYearPickerViewModel;
        private SchoolType _schoolType;
        private EducationLevel _itemType;
        private string _schoolNameValue;
        private string _startDate;
        private string _endDate;
        private string _completionDate;

        /// <summary>
        /// Each command is created here once. The date commands pass the field's current text so
        /// the picker opens on that value.
        /// </summary>
        public EducationTrainingGraduateViewModel(IDataContext dataContext,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IAccountService accountService) :
            base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService, accountService)
        {
            _parameterService = parameterService;
            CloseCommand = new MvxCommand(DoClose);
            AddTrainingEducationCommand = new MvxAsyncCommand(DoAddTrainingEducation);
            DeleteCommand = new MvxAsyncCommand(DoDelete);
            DisplaySkillMajorCommand = new MvxCommand(async () => await ShowList(DisplayList.SkillMajor));
            DisplayDegreeCertificationCommand = new MvxCommand(async () => await ShowList(DisplayList.DegreeCertification));
            CurrentSelectionChangedCommand = new MvxCommand<ListItemValueViewModel>(SelectedValue);
            DisplayStartDateCommand = new MvxCommand(() => ShowMonthYearPicker(DatePickerSelection.StartDate, StartDate));
            DisplayEndDateCommand = new MvxCommand(() => ShowMonthYearPicker(DatePickerSelection.EndDate, EndDate));
            DisplayCompletionDateCommand = new MvxCommand(() => ShowMonthYearPicker(DatePickerSelection.CompletionDate, CompletionDate));
            HideListCommand = new MvxCommand(HideList);
            HideDatePickerCommand = new MvxCommand(HideDatePicker);

            ValidateSchoolNameCommand = new MvxCommand(ValidateSchoolName);
            ValidateStartDateCommand = new MvxCommand(ValidateStartDate);
            ValidateEndDateCommand = new MvxCommand(ValidateEndDate);
            ValidateCompletionDateCommand = new MvxCommand(ValidateCompletionDate);
            ValidateSkillMajorCommand = new MvxCommand(ValidateSkillMajor);
            ValidateDegreeCommand = new MvxCommand(ValidateDegree);
        }

        /// <summary>
        /// Order matters. SchoolType, ItemType and ShowDates are set before anything reads them,
        /// and InitializeFields runs last so the required flags reflect loaded values. Parameters
        /// of another type skip straight to InitializeFields. When editing, the string fields are
        /// copied, all bindings are refreshed and the lookup models are rebuilt from the entry. A
        /// status other than Adding or Editing leaves EducationHistoryItem unassigned.
        /// </summary>
        public override void Prepare(object parameters)
        {
            if (parameters is EducationTrainingGraduateParameters viewModelParameters)
            {
                SchoolType = viewModelParameters.SchoolType;
                ItemType = viewModelParameters.ItemType;
                ShowDates = viewModelParameters.ShowDates;
                ProfileSectionStatus = viewModelParameters.ProfileSectionStatus;
                switch (viewModelParameters.ProfileSectionStatus)
                {
                    case ProfileSectionStatus.Adding:
                        EducationHistoryItem = new EducationHistoryItem();
                        break;
                    case ProfileSectionStatus.Editing:
                        EducationHistoryItem = viewModelParameters.EducationHistoryItem;
                        SchoolNameValue = EducationHistoryItem.Institution;
                        StartDate = EducationHistoryItem.From;
                        EndDate = EducationHistoryItem.To;
                        CompletionDate = EducationHistoryItem.CompletionDate;
                        RaiseAllPropertiesChanged();
                        PopulateViewWithFetchedData();
                        break;
                }
            }
            InitializeFields();
        }

        /// <summary>
        /// Last chosen item for each list; CurrentSelection reads and writes whichever one matches
        /// _displayListType.
        /// </summary>
        public ListItemValueViewModel SelectedSkillMajor;
        public ListItemValueViewModel SelectedCertificateDegree;

        private IEnumerable<ListItemValueViewModel> _currentDisplayList = new List<ListItemValueViewModel>();
        /// <summary>
        /// Backing stores for the lookup models; GetParamsFromFields reads them directly to build
        /// the request.
        /// </summary>
        private Certificate _certificate;
        private Degree _degree;
        private MajorStudiesSubject _majorStudiesSubject;
        private SkillTradeLicense _skillTradeLicense;

        /// <summary>
        /// Routes to the selection slot of the open list: SkillMajor uses SelectedSkillMajor, and
        /// any other value uses the degree/certificate slot.
        /// </summary>
        public ListItemValueViewModel CurrentSelection
        {
            get => _displayListType switch
            {
                DisplayList.SkillMajor => SelectedSkillMajor,
                _ => SelectedCertificateDegree
            };

            set
            {
                switch (_displayListType)
                {
                    case DisplayList.SkillMajor:
                        SelectedSkillMajor = value;
                        break;
                    default:
                        SelectedCertificateDegree = value;
                        break;
                }
                RaisePropertyChanged(() => CurrentSelection);
            }
        }

        /// <summary>
        /// Assigning a new list re-marks the selected item before the change is raised, so freshly
        /// loaded items show the earlier choice.
        /// </summary>
        public IEnumerable<ListItemValueViewModel> CurrentDisplayList
        {
            get => _currentDisplayList;
            set
            {
                _currentDisplayList = value;
                UpdateSelection();
                RaisePropertyChanged(() => CurrentDisplayList);
            }
        }

        /// <summary>
        /// Compares by Name, so a match works across newly built item instances, and every item
        /// that does not match is unmarked. Items sharing the chosen name are all marked. With no
        /// current selection the items keep whatever flags they had.
        /// </summary>
        private void UpdateSelection()
        {
            if (CurrentSelection is { })
            {
                foreach (ListItemValueViewModel listItemValue in CurrentDisplayList)
                {
                    listItemValue.Selected = CurrentSelection.Name == listItemValue.Name;
                }
            }
        }

        /// <summary>
        /// Closes the date picker so only one overlay is open, records which list is requested, and
        /// loads the list for the school type. Training uses licenses or certificates; any other
        /// type uses majors or degrees. The list is shown even if no items came back, in which case
        /// the previous items stay. Any exception goes to the shared service-exception handler and
        /// the list is not shown.
        /// </summary>
        private async Task ShowList(DisplayList listOption)
        {
            try
            {
                HideDatePicker();

                _displayListType = listOption;
                switch (_displayListType)
                {
                    case DisplayList.SkillMajor:
                        switch (SchoolType)
                        {
                            case SchoolType.Training:
                                await UpdateListWithSkillTradeLicenses();
                                break;
                            default:
                                await UpdateListWithMajorStudiesSubject();
                                break;
                        }

                        break;
                    case DisplayList.DegreeCertification:
                        switch (SchoolType)
                        {
                            case SchoolType.Training:
                                await UpdateListWithCertificates();
                                break;
                            default:
                                await UpdateListWithDegrees();
                                break;
                        }

                        break;
                }

                IsListVisible = true;
                RaisePropertyChanged(() => ListButtonText);
                RaisePropertyChanged(() => CurrentSelection);
                RaisePropertyChanged(() => DisplayListTitle);
                RaisePropertyChanged(() => IsPullToRefreshEnabled);
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// Rebuilds the lookup models from the stored entry, choosing the pair by the entry's own
        /// ItemType rather than SchoolType. Undergraduate levels fill major and degree, and
        /// technical fills license and certificate; the degree slot stays null when the entry has
        /// none. Assigning through the setters also updates the requirement flags. Other item types
        /// leave the four models as they were.
        /// </summary>
        private void PopulateViewWithFetchedData()
        {
            if (EducationHistoryItem.ItemType == EducationLevel.Undergraduate2 ||
                EducationHistoryItem.ItemType == EducationLevel.Undergraduate1)
            {
                SelectedSkillMajor = new ListItemValueViewModel(EducationHistoryItem.Subject);
                MajorStudiesSubject = new MajorStudiesSubject
                    { Id = SelectedSkillMajor.Id, Name = SelectedSkillMajor.Name };
                SelectedCertificateDegree = EducationHistoryItem.HasDegree()
                    ? new ListItemValueViewModel(EducationHistoryItem.Degree)
                    : null;
                Degree = SelectedCertificateDegree is { } ? new Degree
                    { Id = SelectedCertificateDegree.Id, Name = SelectedCertificateDegree.Name } : null;
            }
            else if (EducationHistoryItem.ItemType == EducationLevel.Technical)
            {
                SelectedSkillMajor = new ListItemValueViewModel(EducationHistoryItem.Subject);
                SkillTradeLicense = new SkillTradeLicense
                    { Id = SelectedSkillMajor.Id, Name = SelectedSkillMajor.Name };
                SelectedCertificateDegree = EducationHistoryItem.HasDegree()
                    ? new ListItemValueViewModel(EducationHistoryItem.Degree)
                    : null;
                Certificate = SelectedCertificateDegree is { } ? new Certificate
                    { Id = SelectedCertificateDegree.Id, Name = SelectedCertificateDegree.Name } : null;
            }

            RaisePropertyChanged(() => SkillMajorValue);
            RaisePropertyChanged(() => DegreeCertificationValue);
        }

        /// <summary>
        /// The spinner covers the lookup request and is hidden after the list is updated. The other
        /// three loaders follow the same steps with a different lookup call.
        /// </summary>
        private async Task UpdateListWithSkillTradeLicenses()
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            Response<ISkillTradeLicenseResponse> response = await DataContext.LookupService.GetSkillTradeLicenses();

            // The items are loaded whenever they came back, even from a failed call; without
            // items the list stays as it was.
            if (response.Value?.Items != null)
            {
                CurrentDisplayList = response.Value.Items.Select(s => new ListItemValueViewModel(s)).ToList();
            }

            ProcessHUDService.HideDialog(spinnerId);
        }

        private async Task UpdateListWithMajorStudiesSubject()
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            Response<IMajorStudiesSubjectResponse> response = await DataContext.LookupService.GetMajorStudiesSubjects();

            if (response.Value?.Items != null)
            {
                CurrentDisplayList = response.Value.Items.Select(s => new ListItemValueViewModel(s)).ToList();
            }

            ProcessHUDService.HideDialog(spinnerId);
        }

        private async Task UpdateListWithCertificates()
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            Response<ICertificateResponse> response = await DataContext.LookupService.GetCertificates();

            if (response.Value?.Items != null)
            {
                CurrentDisplayList = response.Value.Items.Select(s => new ListItemValueViewModel(s)).ToList();
            }

            ProcessHUDService.HideDialog(spinnerId);
        }

        private async Task UpdateListWithDegrees()
        {
            var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

            Response<IDegreeResponse> response = await DataContext.LookupService.GetDegrees();

            if (response.Value?.Items != null)
            {
                CurrentDisplayList = response.Value.Items.Select(s => new ListItemValueViewModel(s)).ToList();
            }

            ProcessHUDService.HideDialog(spinnerId);
        }

        /// <summary>
        /// Write-only entry for bindings that set a value instead of running
        /// CurrentSelectionChangedCommand; both paths end in SelectedValue.
        /// </summary>
        public ListItemValueViewModel SelectValue
        {
            set => SelectedValue(value);
        }

        /// <summary>
        /// Picking one field of the pair updates the requirement of the other: certificate and
        /// degree refresh the skill/major flag, while major and license refresh the degree flag.
        /// </summary>
        public Certificate Certificate
        {
            get => _certificate;
            set
            {
                _certificate = value;
                RaisePropertyChanged(() => Certificate);
                RaisePropertyChanged(() => SaveEnabled);
                UpdateSkillMajorValueState();
            }
        }

        public Degree Degree
        {
            get => _degree;
            set
            {
                _degree = value;
                RaisePropertyChanged(() => Degree);
                UpdateSkillMajorValueState();
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public MajorStudiesSubject MajorStudiesSubject
        {
            get => _majorStudiesSubject;
            set
            {
                _majorStudiesSubject = value;
                RaisePropertyChanged(() => MajorStudiesSubject);
                UpdateDegreeState();
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        public SkillTradeLicense SkillTradeLicense
        {
            get => _skillTradeLicense;
            set
            {
                _skillTradeLicense = value;
                UpdateDegreeState();
                RaisePropertyChanged(() => SkillTradeLicense);
                RaisePropertyChanged(() => IsSkillMajorValid);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }

        /// <summary>
        /// Marks the picked item and stores its model in the matching property by runtime type. It
        /// then records the item as the current selection and unmarks the rest. A model of none of
        /// the four types is still recorded as the selection but stores no value. The slot used
        /// depends on _displayListType, so the list must have been opened through ShowList.
        /// </summary>
        private void SelectedValue(ListItemValueViewModel value)
        {
            value.Selected = true;
            if (value.Model is MajorStudiesSubject majorStudiesSubject)
            {
                MajorStudiesSubject = majorStudiesSubject;
                RaisePropertyChanged(() => SkillMajorValue);
            }
            else if (value.Model is SkillTradeLicense skillTradeLicense)
            {
                SkillTradeLicense = skillTradeLicense;
                RaisePropertyChanged(() => SkillMajorValue);
            }
            else if (value.Model is Degree degree)
            {
                Degree = degree;
                RaisePropertyChanged(() => DegreeCertificationValue);
            }
            else if (value.Model is Certificate certificate)
            {
                Certificate = certificate;
                RaisePropertyChanged(() => DegreeCertificationValue);
            }

            CurrentSelection = value;
            UpdateSelection();
        }

        /// <summary>
        /// A skill/major title exists only for Training and Education; any other type gets an empty
        /// title for the skill list. The degree/certificate title is the same for every type.
        /// </summary>
        private string GetListTitle(DisplayList displayListType)
        {
            switch (displayListType)
            {
                case DisplayList.SkillMajor when _schoolType == SchoolType.Training:
                    return GetTranslation("SelectASkill");
                case DisplayList.SkillMajor when _schoolType == SchoolType.Education:
                    return GetTranslation("SelectAMajor");
                case DisplayList.DegreeCertification:
                    return GetTranslation("SelectADegreeCertification");
                default:
                    return "";
            }
        }

        /// <summary>
        /// Close first dismisses an open date picker, and only a second press closes the screen,
        /// reporting a false result under the shared request code.
        /// </summary>
        private void DoClose()
        {
            if (IsDatePickerVisible)
            {
                HideDatePickerCommand.Execute(null);

                return;
            }

            CloseWithResult(this, "EducationTrainingGraduateRequestCode", false);
        }

        /// <summary>
        /// Raises IsPullToRefreshEnabled after the base hides the list, since that flag depends on
        /// list visibility.
        /// </summary>
        public override void HideList()
        {
            base.HideList();
            RaisePropertyChanged(() => IsPullToRefreshEnabled);
        }

        /// <summary>
        /// Runs every validator without stopping at the first failure, so each field shows its
        /// error state. The result comes from FieldsAreValid, not from the flags the validators
        /// set.
        /// </summary>
        private bool ValidateFields()
        {
            ValidateSchoolName();
            ValidateStartDate();
            ValidateEndDate();
            ValidateCompletionDate();
            ValidateSkillMajor();
            ValidateDegree();

            return FieldsAreValid;
        }

        /// <summary>
        /// Validates first, then checks the account through EnsureNewUserCredentials and closes
        /// with false if that fails. Otherwise it sends a create or update request under a spinner
        /// that is hidden before any dialog. On success it shows an awaited confirmation and then
        /// closes with true. On failure it shows the error dialog with report data and leaves the
        /// screen open for another try.
        /// </summary>
        private async Task DoAddTrainingEducation()
        {
            try
            {
                if (!ValidateFields()) return;

                if (!await EnsureNewUserCredentials())
                {
                    CloseWithResult(this, "EducationTrainingGraduateRequestCode", false);
                    return;
                }

                var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                // The params type matches the branch below because GetParamsFromFields tests the
                // same ProfileSectionStatus, so each as-cast yields the expected type.
                EducationHistoryItemParamsBase educaitonHistoryParams = GetParamsFromFields();
                switch (ProfileSectionStatus)
                {
                    case ProfileSectionStatus.Adding:
                    {
                        var response =
                            await DataContext.ProfileService.SaveEducationHistoryItemMethod(
                                    educaitonHistoryParams as EducationHistoryItemParams);
                        ProcessHUDService.HideDialog(spinnerId);

                        if (response.Succeed)
                        {
                            await ProcessHUDService.ShowDialogAsync(
                                new AsyncOkDialogParameters(GetTranslation("Saved")),
                                "");

                            CloseWithResult(this, "EducationTrainingGraduateRequestCode", true);
                        }
                        else
                        {
                            InstabugErrorData errorData =
                                InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                            await ProcessHUDService.ShowDialogAsync(new AsyncErrorDialogParametersBuilder()
                                .AddError(response.Error)
                                .AddInstabugErrorData(errorData)
                                .Build(), "");
                        }
                    }
                        break;

                    case ProfileSectionStatus.Editing:
                    {
                        var response =
                            await DataContext.ProfileService.UpdateEducationHistoryItemMethod(
                                    educaitonHistoryParams as SingleEducationHistoryItemParams);
                        ProcessHUDService.HideDialog(spinnerId);

                        if (response.Succeed)
                        {
                            await ProcessHUDService.ShowDialogAsync(
                                new AsyncOkDialogParameters(GetTranslation("Saved")),
                                "");

                            CloseWithResult(this, "EducationTrainingGraduateRequestCode", true);
                        }
                        else
                        {
                            InstabugErrorData errorData =
                                InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                            await ProcessHUDService.ShowDialogAsync(new AsyncErrorDialogParametersBuilder()
                                .AddError(response.Error)
                                .AddInstabugErrorData(errorData)
                                .Build(), "");
                        }
                    }
                        break;
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }

        /// <summary>
        /// Editing builds the single-item params carrying the entry's Id, and any other status
        /// builds the create params. Text fields are trimmed, and a null value stays null.
        /// </summary>
        private EducationHistoryItemParamsBase GetParamsFromFields()
        {
            EducationHistoryItemParamsBase educationHistoryItemParams;
            if (ProfileSectionStatus == ProfileSectionStatus.Editing)
            {
                educationHistoryItemParams = new SingleEducationHistoryItemParams {Id = EducationHistoryItem.Id};
            }
            else
            {
                educationHistoryItemParams = new EducationHistoryItemParams();
            }

            educationHistoryItemParams.Institution = SchoolNameValue?.Trim();
            educationHistoryItemParams.From = StartDate?.Trim();
            educationHistoryItemParams.To = EndDate?.Trim();
            educationHistoryItemParams.CompletionDate = CompletionDate?.Trim();
            // This tests against Education, so any type other than Education sends the license and
            // certificate; the values come from the backing fields.
            educationHistoryItemParams.Subject = SchoolType != SchoolType.Education
                ? _skillTradeLicense as ListItem
                : _majorStudiesSubject as ListItem;
            educationHistoryItemParams.Degree = SchoolType != SchoolType.Education
                ? _certificate as ListItem
                : _degree as ListItem;

            // Only the three known levels are copied; any other ItemType leaves the params with
            // their default item type.
            if (ItemType == EducationLevel.Undergraduate1)
            {
                educationHistoryItemParams.ItemType = EducationLevel.Undergraduate1;
            }
            else if (ItemType == EducationLevel.Undergraduate2)
            {
                educationHistoryItemParams.ItemType = EducationLevel.Undergraduate2;
            }
            else if (ItemType == EducationLevel.Technical)
            {
                educationHistoryItemParams.ItemType = EducationLevel.Technical;
            }

            return educationHistoryItemParams;
        }

        /// <summary>
        /// Deletes the edited entry by Id and numeric item type with Force set; no confirmation is
        /// asked here. The spinner is hidden before either outcome. Success closes with true, and
        /// failure shows the error dialog and keeps the screen open.
        /// </summary>
        private async Task DoDelete()
        {
            try
            {
                var spinnerId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Deleting")));
                var response = await DataContext.ProfileService.DeleteEducationHistoryItemMethod(
                    new RemoveEducationHistoryParams()
                    {
                        Id = EducationHistoryItem.Id, ItemTypeId = (int) EducationHistoryItem.ItemType, Force = true
                    });
                ProcessHUDService.HideDialog(spinnerId);

                if (response.Succeed)
                {
                    CloseWithResult(this, "EducationTrainingGraduateRequestCode", true);
                }
                else
                {
                    InstabugErrorData errorData =
                        InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

                    await ProcessHUDService.ShowDialogAsync(new AsyncErrorDialogParametersBuilder()
                        .AddError(response.Error)
                        .AddInstabugErrorData(errorData)
                        .Build(), "");
                }
            }
            catch (Exception ex)
            {
                await HandleUnhandledServiceException(ex);
            }
        }
    }
}
