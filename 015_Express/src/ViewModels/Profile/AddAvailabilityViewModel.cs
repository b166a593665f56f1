/*
 * Backs an edit screen for a profile's availability answers: employment, income range, past
 * staffing services, shift and weekday preferences, overtime, employment type and referral source.
 * Prepare copies an availability object into bindable properties through SetAvailability, and a
 * live UpdateData reloads it from the profile service, overwriting edits not yet saved. Each text
 * field is validated and then trimmed by its own Validate command, and DoEdit runs all of them
 * before building AvailabilityParams from the current properties and saving. The referral source
 * is picked from a lookup list loaded on demand by ShowList, and UpdateSelection keeps the list's
 * marks matching the chosen source. Closing hands the caller true only after a successful save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Interfaces;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Data.Impl.Rest;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;
using ListItem = Express.MobileApi.Dto.Parameters.Shared.ListItem;

namespace Express.ViewModels.Profile
{
    [ScreenName("Edit Availability")]
    public class AddAvailabilityViewModel : SaveProfileInfoBaseViewModel
    {
        /// <summary>
        /// Last availability object passed to SetAvailability; apart from SetAvailability itself,
        /// only PopulateViewWithFetchedData reads it, to get the referral source.
        /// </summary>
        private Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability.IAvailability _availability { get; set; }
        private bool _areYouEmployed;
        /// <summary>
        /// Text fields start as empty strings, which every validator below treats as valid.
        /// </summary>
        private string _minimumIncomeRequiredValue = string.Empty;
        private string _expectedIncomeRequiredValue = string.Empty;
        private bool _haveYouEverWorkedForAnotherStaffingService;
        /// <summary>
        /// _whatServiceValue, _whichCompaniesValue and _whereHaveAppliedValue back
        /// StaffingServiceNamesValue, StaffingServiceCompaniesValue and RecentApplicationsValue.
        /// The Validate methods trim these fields in place by reference.
        /// </summary>
        private string _whatServiceValue = string.Empty;
        private string _whichCompaniesValue = string.Empty;
        private string _whereHaveAppliedValue = string.Empty;
        private bool _daysValue;
        private bool _eveningsValue;
        private bool _midnightValue;
        private bool _rotatingValue;
        private bool _twelveHourValue;
        private bool _monday;
        private bool _tuesday;
        private bool _wednesday;
        private bool _thursday;
        private bool _friday;
        private bool _saturday;
        private bool _sunday;
        /// <summary>
        /// Backs ShiftPreferencesChanged, whose own setter is the only member of this class that
        /// assigns it.
        /// </summary>
        private bool _weekdayChanged;
        private bool _willingToWorkOvertime;
        private bool _fullTime;
        private bool _partTime;
        private bool _either;
        /// <summary>
        /// _referralSource is the chosen referral item sent on save. _selectedReferralSource backs
        /// CurrentSelection, and PopulateViewWithFetchedData assigns it directly, without a change
        /// notification.
        /// </summary>
        private IListItem _referralSource;
        private ListItemValueViewModel _selectedReferralSource;
        

        /// <summary>
        /// Builds every command once. The Yes/No commands set fixed values, while the shift and
        /// weekday commands toggle their flag, so tapping Monday twice leaves it as it started. The
        /// employment-type commands go through DoFullTime, DoPartTime and DoEither, which keep at
        /// most one of the three selected.
        /// </summary>
        public AddAvailabilityViewModel(Express.Core.Services.Data.IDataContext dataContext, ILogger logger, IAnalyticsService analyticsService, ISettingsService settingsService, IParameterService parameterService, Express.Interfaces.Dialog.IProcessHUDService processHUDService, IMvxNavigationService navigationService, IAccountService accountService)
            : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService, accountService)
        {
            CloseCommand = new MvxCommand(DoClose);
            EditCommand = new MvxAsyncCommand(() => DoEdit());
            AreYouEmployedYesCommand = new MvxCommand(DoAreYouEmployedYes);
            AreYouEmployedNoCommand = new MvxCommand(DoAreYouEmployedNo);
            HaveYouEverWorkedForAnotherStaffingServiceYesCommand = new MvxCommand(DoHaveYouEverWorkedForAnotherStaffingServiceYes);
            HaveYouEverWorkedForAnotherStaffingServiceNoCommand = new MvxCommand(DoHaveYouEverWorkedForAnotherStaffingServiceNo);
            DaysCommand = new MvxCommand(() => DaysValue = !DaysValue);
            EveningsCommand = new MvxCommand(() => EveningsValue = !EveningsValue);
            MidnightCommand = new MvxCommand(() => MidnightValue = !MidnightValue);
            RotatingCommand = new MvxCommand(() => RotatingValue = !RotatingValue);
            TwelveHourCommand = new MvxCommand(() => TwelveHourValue = !TwelveHourValue);
            MondayCommand = new MvxCommand(() => Monday = !Monday);
            TuesdayCommand = new MvxCommand(() => Tuesday = !Tuesday);
            WednesdayCommand = new MvxCommand(() => Wednesday = !Wednesday);
            ThursdayCommand = new MvxCommand(() => Thursday = !Thursday);
            FridayCommand = new MvxCommand(() => Friday = !Friday);
            SaturdayCommand = new MvxCommand(() => Saturday = !Saturday);
            SundayCommand = new MvxCommand(() => Sunday = !Sunday);
            WillingToWorkOvertimeYesCommand = new MvxCommand(DoWillingToWorkOvertimeYes);
            WillingToWorkOvertimeNoCommand = new MvxCommand(DoWillingToWorkOvertimeNo);
            FullTimeCommand = new MvxCommand(DoFullTime);
            PartTimeCommand = new MvxCommand(DoPartTime);
            EitherCommand = new MvxCommand(DoEither);
            // The async lambda makes this command return before the list has loaded. ShowList
            // catches its own exceptions.
            DisplayHearAboutExpressValueCommand = new MvxCommand(async () => await ShowList());
            HideListCommand = new MvxCommand(HideList);
            SelectAvailabilityValueCommand = new MvxCommand<ListItemValueViewModel>(SelectedAvailibilityValue);
            ValidateMinimumIncomeRequiredCommand = new MvxCommand(ValidateMinimumIncomeRequired);
            ValidateExpectedIncomeRequiredCommand = new MvxCommand(ValidateExpectedIncomeRequired);
            ValidateRecentApplicationsCommand = new MvxCommand(ValidateRecentApplications);
            ValidateStaffingServiceCompaniesCommand = new MvxCommand(ValidateStaffingServiceCompanies);
            ValidateStaffingServiceNamesCommand = new MvxCommand(ValidateStaffingServiceNames);
        }

        /// <summary>
        /// The navigation parameter must be an availability object. Anything else makes the cast
        /// yield null, and SetAvailability then fails on its first member access. Validation flags
        /// are reset after the values are copied, so a freshly opened screen shows no errors.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var availability = parameters as Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability.IAvailability;
            SetAvailability(availability);
            InitializeFields();
        }

        public override async Task UpdateData(bool live = false)
        {
            // Only a live refresh does anything; any other call returns at once.
            if (!live)return;
            await ExecuteInCatchBlockWithErrorHandling(async () =>
            {
                // The refreshing flag covers the whole fetch and is cleared whether or not the
                // result succeeded. On failure the current values stay as they are, and the
                // validity flags are not reset on either path.
                PullToRefreshingFlag = true;
                var result = await DataContext.ProfileService.GetAvailabilityMethod(CachedRequestMode.Live);
                if (result.Succeed)
                {
                    SetAvailability(result.Value);
                }
                PullToRefreshingFlag = false;
            });
        }

        /// <summary>
        /// Goes through the public setters so that each one raises its notification. Order matters
        /// for the employment type: FullTime, PartTime and Either are assigned last, in that order,
        /// and a true value clears the other two. Example: a DTO with FullTime and PartTime both
        /// true shows PartTime only, because PartTime = true clears FullTime.
        /// </summary>
        private void SetAvailability(Express.MobileApi.Dto.Interfaces.ApplicationProfile.Availability.IAvailability availability)
        {
            _availability = availability;
            AreYouEmployed = _availability.CurrentlyEmployed;
            MinimumIncomeRequiredValue = _availability.MinimumIncome;
            ExpectedIncomeRequiredValue = _availability.ExpectedIncome;
            HaveYouEverWorkedForAnotherStaffingService = _availability.StaffingService;
            StaffingServiceNamesValue = _availability.StaffingServiceNames;
            StaffingServiceCompaniesValue = _availability.StaffingServiceCompanies;
            RecentApplicationsValue = _availability.RecentApplications;
            DaysValue = _availability.DayShift;
            EveningsValue = _availability.EveningShift;
            MidnightValue = _availability.MidnightShift;
            RotatingValue = _availability.RotatingShift;
            TwelveHourValue = _availability.TwelveHourShift;
            Monday = _availability.Monday;
            Tuesday = _availability.Tuesday;
            Wednesday = _availability.Wednesday;
            Thursday = _availability.Thursday;
            Friday = _availability.Friday;
            Saturday = _availability.Saturday;
            Sunday = _availability.Sunday;
            WillingToWorkOvertime = _availability.Overtime;
            FullTime = _availability.EmploymentTypeFullTime;
            PartTime = _availability.EmploymentTypePartTime;
            Either = _availability.EmploymentTypeEither;
            // The referral source is applied last, and only when the DTO's value passes the checks
            // in PopulateViewWithFetchedData.
            PopulateViewWithFetchedData();
        }

        /// <summary>
        /// IsPullToRefreshEnabled is computed from IsListVisible, so it is re-raised after the base
        /// class hides the list.
        /// </summary>
        public override void HideList()
        {
            base.HideList();
            RaisePropertyChanged(() => IsPullToRefreshEnabled);
        }

        /// <summary>
        /// Labels are looked up by translation key on every read; none of them is stored.
        /// </summary>
        public string ViewTitle => GetTranslation("EditAvailability");
        public string ButtonTitle => GetTranslation("Save");

        public string CurrentlyEmployedTitle => GetTranslation("AreYouCurrentlyEmployed");
        public string MinimumumIncomeRequiredTitle => GetTranslation("MinimumumIncomeRequired");
        public string IncomeExpectedTitle => GetTranslation("IncomeExpected");
        public string HaveYouEverWorkeForAnotherStaffingServiceTitle => GetTranslation("HaveYouEverWorkeForAnotherStaffingService");
        public string IfYesWhatServiceTitle => GetTranslation("IfYesWhatService");
        public string ToWhichCompaniesDidTheServiceSendYouTitle => GetTranslation("ToWhichCompaniesDidTheServiceSendYou");
        public string HowDidYouHeardAboutExpressTitle => GetTranslation("HowDidYouHeardAboutExpress");
        public string WhereHaveYouAppliedInTheLastMonthsTitle  => GetTranslation("WhereHaveYouAppliedInTheLastMonths");
        public string ShiftPreferencesIfApplicableToJobTitle  => GetTranslation("ShiftPreferencesIfApplicableToJob");
        public string SelectAllYouAreInterestedInTitle  => GetTranslation("SelectAllYouAreInterestedIn");
        public string DaysTitle  => GetTranslation("Days");
        public string EveningsTitle  => GetTranslation("Evenings");
        public string MidnightTitle  => GetTranslation("Midnight");
        public string RotatingTitle  => GetTranslation("Rotating");
        public string TwelveHourTitle  => GetTranslation("12Hour");
        public string WhatDaysAreYourAvailableToWorkTitle  => GetTranslation("WhatDaysAreYourAvailableToWork");
        public string SelectAllThatApplyTitle  => GetTranslation("SelectAllThatApply");
        public string MondayTitle  => GetTranslation("Monday");
        public string TuesdayTitle  => GetTranslation("Tuesday");
        public string WednesdayTitle  => GetTranslation("Wednesday");
        public string ThursdayTitle  => GetTranslation("Thursday");
        public string FridayTitle  => GetTranslation("Friday");
        public string SaturdayTitle  => GetTranslation("Saturday");
        public string SundayTitle  => GetTranslation("Sunday");
        public string WillingToWorkOvertimeTitle  => GetTranslation("WillingToWorkOvertime");
        public string ApplyingForChooseOneOfTheFollowingOptionsTitle  => GetTranslation("ApplyingForChooseOneOfTheFollowingOptions");
        public string FullTimeTitle  => GetTranslation("FullTime");
        public string PartTimeTitle  => GetTranslation("PartTime");
        public string EitherTitle  => GetTranslation("Either");

        public string YesTitle  => GetTranslation("Yes");
        public string NoTitle  => GetTranslation("No");

        /// <summary>
        /// The list popup's title reuses the referral question's label.
        /// </summary>
        public string DisplayListTitle => HowDidYouHeardAboutExpressTitle;

        public bool IsPullToRefreshEnabled => !IsListVisible;
        public ICommand CloseCommand { get; }
        public ICommand EditCommand { get; }
        public ICommand AreYouEmployedYesCommand { get; }
        public ICommand AreYouEmployedNoCommand { get; }

        /// <summary>
        /// The private validators compute validity from the current text. An empty value always
        /// passes, so none of these fields is mandatory. The public Is...Valid flags below change
        /// only when a Validate method copies these results into them.
        /// </summary>
        private bool IsMinimumIncomeRequiredValueValid 
        {
            get => string.IsNullOrEmpty(MinimumIncomeRequiredValue) || System.Text.RegularExpressions.Regex.IsMatch(MinimumIncomeRequiredValue, ValidationConfiguration.IncomePattern);
        }
        /// <summary>
        /// Requires both a pattern match and an expected income not below the minimum. Example: a
        /// minimum of 500 and an expected income of 400 fail, even if both match the pattern.
        /// </summary>
        private bool IsExpectedIncomeValueValid
        {
            get => string.IsNullOrEmpty(ExpectedIncomeRequiredValue) 
                   || (System.Text.RegularExpressions.Regex.IsMatch(ExpectedIncomeRequiredValue, ValidationConfiguration.IncomePattern)
                   && _isExpectedIncomeHigherOrEqualToMinimumIncome);
        }

        /// <summary>
        /// When the staffing-service answer is No, the names pass whatever text is stored.
        /// </summary>
        private bool IsStaffingServiceNamesValueValid
        {
            get => !HaveYouEverWorkedForAnotherStaffingService || string.IsNullOrEmpty(StaffingServiceNamesValue) || System.Text.RegularExpressions.Regex.IsMatch(StaffingServiceNamesValue, ValidationConfiguration.PastServiceViewPattern);
        }

        private bool IsStaffingServiceCompaniesValueValid
        {
            get => !HaveYouEverWorkedForAnotherStaffingService || string.IsNullOrEmpty(StaffingServiceCompaniesValue) || System.Text.RegularExpressions.Regex.IsMatch(StaffingServiceCompaniesValue, ValidationConfiguration.PastServiceViewPattern);
        }

        /// <summary>
        /// Unlike the two staffing fields, recent applications are checked regardless of the
        /// staffing-service answer.
        /// </summary>
        private bool IsRecentApplicationsValueValid
        {
            get => string.IsNullOrEmpty(RecentApplicationsValue) || System.Text.RegularExpressions.Regex.IsMatch(RecentApplicationsValue, ValidationConfiguration.PastServiceViewPattern);
        }

        /// <summary>
        /// Each flag holds the last result written by its Validate method, not a live value. These
        /// are plain auto-properties, so each Validate method raises their change notification
        /// explicitly.
        /// </summary>
        public bool IsMinimumIncomeRequiredValid { get; set; }
        public bool IsExpectedIncomeValid { get; set; }
        public bool IsStaffingServiceNamesValid { get; set; }
        public bool IsStaffingServiceCompaniesValid { get; set; }
        public bool IsRecentApplicationsValid { get; set; }

        /// <summary>
        /// InitializeFields sets these to false, and no other member of this class assigns them.
        /// </summary>
        public bool IsMinimumIncomeRequiredRequired { get; set; }
        public bool IsExpectedIncomeRequired { get; set; }
        public bool IsStaffingServiceNamesRequired { get; set; }
        public bool IsStaffingServiceCompaniesRequired { get; set; }
        public bool IsRecentApplicationsRequired { get; set; }

        /// <summary>
        /// The error texts read the raw backing fields, not the gated properties, so the staffing
        /// texts follow the stored text even while the answer is No. The expected-income text shows
        /// the ordering message whenever expected income is below the minimum; otherwise it falls
        /// back to TranslationIfEmpty.
        /// </summary>
        public string MinimumIncomeRequiredFormFieldErrorText => TranslationIfEmpty(_minimumIncomeRequiredValue);
        public string ExpectedIncomeFormFieldErrorText => _isExpectedIncomeHigherOrEqualToMinimumIncome ? TranslationIfEmpty(_expectedIncomeRequiredValue) : GetTranslation("MinimumIncomeMustBeLowerThanExpectedIncome");
        public string StaffingServiceNamesFormFieldErrorText => TranslationIfEmpty(_whatServiceValue);
        public string StaffingServiceCompaniesFormFieldErrorText => TranslationIfEmpty(_whichCompaniesValue);
        public string RecentApplicationsFormFieldErrorText => TranslationIfEmpty(_whereHaveAppliedValue);

        /// <summary>
        /// Puts every field into a valid, not-required state, so no error shows until a Validate
        /// command runs.
        /// </summary>
        private void InitializeFields()
        {
            IsMinimumIncomeRequiredValid = true;
            IsExpectedIncomeValid = true;
            IsStaffingServiceNamesValid = true;
            IsStaffingServiceCompaniesValid = true;
            IsRecentApplicationsValid = true;
            IsMinimumIncomeRequiredRequired = false;
            IsExpectedIncomeRequired = false;
            IsStaffingServiceNamesRequired = false;
            IsStaffingServiceCompaniesRequired = false;
            IsRecentApplicationsRequired = false;
        }

        /// <summary>
        /// Recomputed on every read from the private validators, so it reflects the current text
        /// rather than the stored flags.
        /// </summary>
        public bool FieldsAreValid => IsMinimumIncomeRequiredValueValid && IsExpectedIncomeValueValid && IsStaffingServiceNamesValueValid && IsStaffingServiceCompaniesValueValid && IsRecentApplicationsValueValid;

        public bool AreYouEmployed
        {
            get => _areYouEmployed;
            set
            {
                _areYouEmployed = value;
                RaisePropertyChanged(() => AreYouEmployed);
            }
        }

        /// <summary>
        /// Input is capped through LimitLength with the income maximum. No validation runs on
        /// assignment, only when the Validate command runs.
        /// </summary>
        public string MinimumIncomeRequiredValue
        {
            get => _minimumIncomeRequiredValue;
            set
            {
                _minimumIncomeRequiredValue = value.LimitLength(ValidationConfiguration.IncomePatternMaxLength);
                RaisePropertyChanged(() => MinimumIncomeRequiredValue);
            }
        }

        public ICommand ValidateMinimumIncomeRequiredCommand { get; }
        /// <summary>
        /// The flag is computed and published before trimming, so the pattern sees the text as
        /// typed. IsExpectedIncomeValid is re-raised here without being recomputed; its stored
        /// value changes only in ValidateExpectedIncomeRequired.
        /// </summary>
        private void ValidateMinimumIncomeRequired()
        {
            IsMinimumIncomeRequiredValid = IsMinimumIncomeRequiredValueValid;
            RaisePropertyChanged(() => IsMinimumIncomeRequiredValid);
            RaisePropertyChanged(() => IsExpectedIncomeValid);
            RaisePropertyChanged(() => MinimumIncomeRequiredFormFieldErrorText);

            // TrimField works on the backing field by reference, and the notification is raised
            // only when it returns true.
            if (TrimField(ref _minimumIncomeRequiredValue))
            {
                RaisePropertyChanged(() => MinimumIncomeRequiredValue);
            }
        }

        public string ExpectedIncomeRequiredValue
        {
            get => _expectedIncomeRequiredValue;
            set
            {
                _expectedIncomeRequiredValue = value.LimitLength(ValidationConfiguration.IncomePatternMaxLength);
                RaisePropertyChanged(() => ExpectedIncomeRequiredValue);
            }
        }

        public ICommand ValidateExpectedIncomeRequiredCommand { get; }
        /// <summary>
        /// The result includes the comparison with the minimum, so after the minimum changes this
        /// has to run again to update the expected-income flag.
        /// </summary>
        private void ValidateExpectedIncomeRequired()
        {
            IsExpectedIncomeValid = IsExpectedIncomeValueValid;
            RaisePropertyChanged(() => IsExpectedIncomeValid);
            RaisePropertyChanged(() => ExpectedIncomeFormFieldErrorText);

            if (TrimField(ref _expectedIncomeRequiredValue))
            {
                RaisePropertyChanged(() => ExpectedIncomeRequiredValue);
            }
        }

        /// <summary>
        /// Returns true whenever either text fails to parse as a double, so a blank or partial
        /// value never triggers the ordering error. Example: expected 400 with minimum 500 parses
        /// both and returns false; expected 600 returns true; an unparsable minimum returns true.
        /// </summary>
        private bool _isExpectedIncomeHigherOrEqualToMinimumIncome
        {
            get
            {
                double minimumIncome = 0.0;
                return !double.TryParse(ExpectedIncomeRequiredValue, out var expectedIncome)
                       || !double.TryParse(MinimumIncomeRequiredValue, out minimumIncome)
                       || expectedIncome >= minimumIncome;
            }
        }
        
        public ICommand HaveYouEverWorkedForAnotherStaffingServiceYesCommand { get; }
        public ICommand HaveYouEverWorkedForAnotherStaffingServiceNoCommand { get; }
        /// <summary>
        /// Raises the dependent staffing properties so that the view re-reads their gated getters.
        /// The stored names and companies text is kept when the answer switches to No.
        /// </summary>
        public bool HaveYouEverWorkedForAnotherStaffingService 
        {
            get => _haveYouEverWorkedForAnotherStaffingService;
            set
            {
                _haveYouEverWorkedForAnotherStaffingService = value;
                RaisePropertyChanged(() => HaveYouEverWorkedForAnotherStaffingService);
                RaisePropertyChanged(() => StaffingServiceNamesValue);
                RaisePropertyChanged(() => IsStaffingServiceNamesValid);
                RaisePropertyChanged(() => StaffingServiceCompaniesValue);
                RaisePropertyChanged(() => IsRecentApplicationsValid);
            }
        }

        /// <summary>
        /// Reads as empty while the answer is No, but the typed text stays in _whatServiceValue, so
        /// switching back to Yes shows it again.
        /// </summary>
        public string StaffingServiceNamesValue 
        {
            get => HaveYouEverWorkedForAnotherStaffingService ? _whatServiceValue : string.Empty;
            set
            {
                _whatServiceValue = value.LimitLength(ValidationConfiguration.PastServiceViewPatternMaxLength);
                RaisePropertyChanged(() => StaffingServiceNamesValue);
            }
        }
        public ICommand ValidateStaffingServiceNamesCommand { get; }
        private void ValidateStaffingServiceNames()
        {
            IsStaffingServiceNamesValid = IsStaffingServiceNamesValueValid;
            RaisePropertyChanged(() => IsStaffingServiceNamesValid);
            RaisePropertyChanged(() => StaffingServiceNamesFormFieldErrorText);

            if (TrimField(ref _whatServiceValue))
            {
                RaisePropertyChanged(() => StaffingServiceNamesValue);
            }
        }

        /// <summary>
        /// Gated the same way as the names: empty while the answer is No, with the typed text kept
        /// in _whichCompaniesValue.
        /// </summary>
        public string StaffingServiceCompaniesValue 
        {
            get => HaveYouEverWorkedForAnotherStaffingService ? _whichCompaniesValue : string.Empty;
            set
            {
                _whichCompaniesValue = value.LimitLength(ValidationConfiguration.PastServiceViewPatternMaxLength);
                RaisePropertyChanged(() => StaffingServiceCompaniesValue);
            }
        }
        public ICommand ValidateStaffingServiceCompaniesCommand { get; }
        private void ValidateStaffingServiceCompanies()
        {
            IsStaffingServiceCompaniesValid = IsStaffingServiceCompaniesValueValid;
            RaisePropertyChanged(() => IsStaffingServiceCompaniesValid);
            RaisePropertyChanged(() => StaffingServiceCompaniesFormFieldErrorText);

            if (TrimField(ref _whichCompaniesValue))
            {
                RaisePropertyChanged(() => StaffingServiceCompaniesValue);
            }
        }

        /// <summary>
        /// Not gated by the staffing answer. It is capped with the same past-service maximum as the
        /// staffing fields.
        /// </summary>
        public string RecentApplicationsValue 
        {
            get => _whereHaveAppliedValue;
            set
            {
                _whereHaveAppliedValue = value.LimitLength(ValidationConfiguration.PastServiceViewPatternMaxLength);
                RaisePropertyChanged(() => RecentApplicationsValue);
            }
        }
        public ICommand ValidateRecentApplicationsCommand { get; }
        private void ValidateRecentApplications()
        {
            IsRecentApplicationsValid = IsRecentApplicationsValueValid;
            RaisePropertyChanged(() => IsRecentApplicationsValid);
            RaisePropertyChanged(() => RecentApplicationsFormFieldErrorText);

            if (TrimField(ref _whereHaveAppliedValue))
            {
                RaisePropertyChanged(() => RecentApplicationsValue);
            }
        }

        /// <summary>
        /// Each shift and weekday setter also raises ShiftPreferencesChanged, so bindings on that
        /// property are re-read after any of these toggles.
        /// </summary>
        public ICommand DaysCommand { get; }
        public bool DaysValue
        {
            get => _daysValue;
            set
            {
                _daysValue = value;
                RaisePropertyChanged(() => DaysValue);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand EveningsCommand { get; }
        public bool EveningsValue
        {
            get => _eveningsValue;
            set
            {
                _eveningsValue = value;
                RaisePropertyChanged(() => EveningsValue);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand MidnightCommand { get; }
        public bool MidnightValue
        {
            get => _midnightValue;
            set
            {
                _midnightValue = value;
                RaisePropertyChanged(() => MidnightValue);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand RotatingCommand { get; }
        public bool RotatingValue
        {
            get => _rotatingValue;
            set
            {
                _rotatingValue = value;
                RaisePropertyChanged(() => RotatingValue);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand TwelveHourCommand { get; }
        public bool TwelveHourValue
        {
            get => _twelveHourValue;
            set
            {
                _twelveHourValue = value;
                RaisePropertyChanged(() => TwelveHourValue);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }
        
        public ICommand MondayCommand { get; }
        public bool Monday
        {
            get => _monday;
            set
            {
                _monday = value;
                RaisePropertyChanged(() => Monday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand TuesdayCommand { get; }
        public bool Tuesday
        {
            get => _tuesday;
            set
            {
                _tuesday = value;
                RaisePropertyChanged(() => Tuesday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand WednesdayCommand { get; }
        public bool Wednesday
        {
            get => _wednesday;
            set
            {
                _wednesday = value;
                RaisePropertyChanged(() => Wednesday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand ThursdayCommand { get; }
        public bool Thursday
        {
            get => _thursday;
            set
            {
                _thursday = value;
                RaisePropertyChanged(() => Thursday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand FridayCommand { get; }
        public bool Friday
        {
            get => _friday;
            set
            {
                _friday = value;
                RaisePropertyChanged(() => Friday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand SaturdayCommand { get; }
        public bool Saturday
        {
            get => _saturday;
            set
            {
                _saturday = value;
                RaisePropertyChanged(() => Saturday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand SundayCommand { get; }
        public bool Sunday
        {
            get => _sunday;
            set
            {
                _sunday = value;
                RaisePropertyChanged(() => Sunday);
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public bool ShiftPreferencesChanged
        {
            get => _weekdayChanged;
            set
            {
                _weekdayChanged = value;
                RaisePropertyChanged(() => ShiftPreferencesChanged);
            }
        }

        public ICommand WillingToWorkOvertimeYesCommand { get; }
        public ICommand WillingToWorkOvertimeNoCommand { get; }
        public bool WillingToWorkOvertime
        {
            get => _willingToWorkOvertime;
            set
            {
                _willingToWorkOvertime = value;
                RaisePropertyChanged(() => WillingToWorkOvertime);
            }
        }

        public ICommand FullTimeCommand { get; }
        /// <summary>
        /// Setting true clears PartTime and Either through UpdateApplyingForValues. Setting false
        /// clears only this flag, which is why the nested false assignments do not recurse. This
        /// flag's notification is raised after the others have been cleared.
        /// </summary>
        public bool FullTime
        {
            get => _fullTime;
            set
            {
                _fullTime = value;
                if (_fullTime)
                {
                    UpdateApplyingForValues(ApplyingFor.FullTime);
                }
                RaisePropertyChanged(() => FullTime);
            }
        }

        public ICommand PartTimeCommand { get; }
        public bool PartTime
        {
            get => _partTime;
            set
            {
                _partTime = value;
                if (_partTime)
                {
                    UpdateApplyingForValues(ApplyingFor.PartTime);
                }
                RaisePropertyChanged(() => PartTime);
            }
        }

        public ICommand EitherCommand { get; }
        public bool Either
        {
            get => _either;
            set
            {
                _either = value;
                if (_either)
                {
                    UpdateApplyingForValues(ApplyingFor.Either);
                }
                RaisePropertyChanged(() => Either);
            }
        }

        /// <summary>
        /// Identifies which employment type was just set to true.
        /// </summary>
        private enum ApplyingFor
        {
            FullTime,
            PartTime,
            Either
        }

        /// <summary>
        /// Clears the other two employment types. Their setters receive false, which takes no
        /// further branch, so this goes only one level deep.
        /// </summary>
        private void UpdateApplyingForValues(ApplyingFor applying)
        {
            switch (applying)
            {
                case ApplyingFor.FullTime:
                    PartTime = false;
                    Either = false;
                    break;
                case ApplyingFor.PartTime:
                    FullTime = false;
                    Either = false;
                    break;
                case ApplyingFor.Either:
                    FullTime = false;
                    PartTime = false;
                    break;
            }
        }

        /// <summary>
        /// Runs every field validator with no early exit, so all error states appear at once. The
        /// final answer comes from FieldsAreValid, read after the trims, so it judges the trimmed
        /// text, while each per-field flag was computed before trimming.
        /// </summary>
        private bool ValidateFields()
        {
            ValidateMinimumIncomeRequired();
            ValidateExpectedIncomeRequired();
            ValidateRecentApplications();
            ValidateStaffingServiceCompanies();
            ValidateStaffingServiceNames();
            return FieldsAreValid;
        }

        public ICommand DisplayHearAboutExpressValueCommand { get; }
        public ICommand HideListCommand { get; }
        public ICommand SelectAvailabilityValueCommand { get; }

        /// <summary>
        /// The chosen referral item. DoEdit sends it cast to ListItem, and UpdateSelection compares
        /// it by Name.
        /// </summary>
        public IListItem ReferralSource
        {
            get => _referralSource;
            set
            {
                _referralSource = value;
                RaisePropertyChanged(() => ReferralSource);
            }
        }

        /// <summary>
        /// A constant, so the view always marks the referral field as required. ValidateFields does
        /// not check it.
        /// </summary>
        public bool ReferralSourceRequiredState => true;

        private IEnumerable<ListItemValueViewModel> _currentDisplayList = new List<ListItemValueViewModel>();
        /// <summary>
        /// Every assignment re-marks the items against ReferralSource before notifying, so a
        /// freshly loaded list already shows the current choice.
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

        public ListItemValueViewModel CurrentSelection 
        {
            get => _selectedReferralSource;
            set
            {
                _selectedReferralSource = value;
                RaisePropertyChanged(() => CurrentSelection);
            }
        }

        /// <summary>
        /// Empties the list first so that stale items are not shown while loading, then waits for
        /// the lookup, and only then makes the list visible. If loading throws, the shared handler
        /// takes the exception and IsListVisible is not set.
        /// </summary>
        private async Task ShowList()
        {
            try
            {
                CurrentDisplayList = new List<ListItemValueViewModel>();
                await UpdateListWithReferralSource();
                IsListVisible = true;
                RaisePropertyChanged(() => IsPullToRefreshEnabled);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        /// <summary>
        /// Marks each item whose Name equals the chosen source's Name, so items sharing a name
        /// would all be marked. With no chosen source, the existing marks are left untouched.
        /// </summary>
        private void UpdateSelection()
        {
            if (ReferralSource != null)
            {
                foreach (ListItemValueViewModel availabilityValue in CurrentDisplayList)
                {
                    availabilityValue.Selected = ReferralSource.Name == availabilityValue.Name;
                }
            }
        }

        /// <summary>
        /// Ignores null and any item whose model is not a list item, but re-marks the list either
        /// way. Choosing an item does not hide the list; that happens only through HideList.
        /// </summary>
        private void SelectedAvailibilityValue(ListItemValueViewModel availibilityValue)
        {
            if (availibilityValue?.Model is IListItem)
            {
                ReferralSource = (IListItem)availibilityValue.Model;
            }
            UpdateSelection();
        }

        /// <summary>
        /// Requires a non-null source with a nonzero Id and a non-empty name; otherwise the
        /// previous ReferralSource remains. Example: a source with Id 0 is ignored. ReferralSource
        /// is then taken back from the wrapper's Model.
        /// </summary>
        private void PopulateViewWithFetchedData()
        {
            if (_availability.ReferralSource != null && _availability.ReferralSource.Id != 0 && !_availability.ReferralSource.Name.IsNullOrEmpty())
            {
                _selectedReferralSource = new ListItemValueViewModel(_availability.ReferralSource);
                ReferralSource = (IListItem)_selectedReferralSource.Model;
            }
        }
        
        /// <summary>
        /// A loading spinner is shown around the lookup call. The list is replaced only when the
        /// response check passes; otherwise the empty list set by ShowList remains.
        /// </summary>
        private async Task UpdateListWithReferralSource()
        {
            var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
            var listTask = await DataContext.LookupService.GetReferalSource();
            if (DtoExtensions.ResponsesContainValue(new[] { listTask }))
            {
                CurrentDisplayList = listTask.Value.Items?.Select(s => new ListItemValueViewModel(s)).ToList();
            }
            ProcessHUDService.HideDialog(dialogId);
        }
        
        /// <summary>
        /// Set only after a successful save.
        /// </summary>
        public bool Edited { get; private set; }
        /// <summary>
        /// The caller receives the result under AddAvailabilityParameter.RequestCode: true after a
        /// save, null otherwise, never false.
        /// </summary>
        private void DoClose() => this.CloseWithResult(this, AddAvailabilityParameter.RequestCode, Edited ? true : (bool?)null);

        /// <summary>
        /// Returns silently when validation fails, leaving the per-field errors on screen. If
        /// EnsureNewUserCredentials returns false, the screen closes without saving. Otherwise it
        /// saves behind a spinner. On success it shows a confirmation, sets Edited and closes; a
        /// failed result shows the standard error dialog and keeps the screen open for another
        /// attempt.
        /// </summary>
        private async Task DoEdit()
        {
            string dialogId = null;
            try
            {
                if (!ValidateFields())
                {
                    return;
                }
                if (!await EnsureNewUserCredentials())
                {
                    DoClose();
                    return;
                }
                // Text values are trimmed with null-safe calls. The staffing names and companies
                // come from the gated getters, so they are sent as empty strings when the answer
                // is No.
                var parameters = new AvailabilityParams
                {
                    CurrentlyEmployed = AreYouEmployed,
                    MinimumIncome = MinimumIncomeRequiredValue?.Trim(),
                    ExpectedIncome = ExpectedIncomeRequiredValue?.Trim(),
                    StaffingService = HaveYouEverWorkedForAnotherStaffingService,
                    StaffingServiceNames = StaffingServiceNamesValue?.Trim(),
                    StaffingServiceCompanies = StaffingServiceCompaniesValue?.Trim(),
                    RecentApplications = RecentApplicationsValue?.Trim(),
                    DayShift = DaysValue,
                    EveningShift = EveningsValue,
                    MidnightShift = MidnightValue,
                    RotatingShift = RotatingValue,
                    TwelveHourShift = TwelveHourValue,
                    Monday = Monday,
                    Tuesday = Tuesday,
                    Wednesday = Wednesday,
                    Thursday = Thursday,
                    Friday = Friday,
                    Saturday = Saturday,
                    Sunday = Sunday,
                    ReferralSource = (ListItem)ReferralSource,
                    Overtime = WillingToWorkOvertime,
                    EmploymentTypeFullTime = FullTime,
                    EmploymentTypePartTime = PartTime,
                    EmploymentTypeEither = Either
                };
                // The dialog id is kept in the outer variable so the catch block can hide the
                // spinner.
                dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                var updateResult = await DataContext.ProfileService.UpdateAvailabilityMethod(parameters);
                ProcessHUDService.HideDialog(dialogId);
                if (updateResult.Succeed)
                {
                    await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")), string.Empty);
                    Edited = true;
                    DoClose();
                    return;
                }
                await ShowStandardErrorDialog(updateResult);
            }
            catch (Exception e)
            {
                // The spinner is hidden here too, because an exception skips the normal HideDialog
                // call. dialogId is still null if the failure happened before the spinner was
                // shown.
                ProcessHUDService.HideDialog(dialogId);
                await HandleUnhandledServiceException(e);
            }
        }
        private void DoAreYouEmployedYes() => AreYouEmployed = true;
        private void DoAreYouEmployedNo() => AreYouEmployed = false;
        private void DoHaveYouEverWorkedForAnotherStaffingServiceYes() => HaveYouEverWorkedForAnotherStaffingService = true;
        private void DoHaveYouEverWorkedForAnotherStaffingServiceNo() => HaveYouEverWorkedForAnotherStaffingService = false;
        private void DoWillingToWorkOvertimeYes() => WillingToWorkOvertime = true;
        private void DoWillingToWorkOvertimeNo() => WillingToWorkOvertime = false;
        /// <summary>
        /// Toggles full-time and clears the other two, so tapping a selected option leaves none
        /// selected. Example: with FullTime true, one tap gives FullTime, PartTime and Either all
        /// false.
        /// </summary>
        private void DoFullTime()
        {
            FullTime = !FullTime;
            PartTime = false;
            Either = false;
        }
        /// <summary>
        /// Same toggle-and-clear pattern for part-time; DoEither below does the same for Either.
        /// </summary>
        private void DoPartTime()
        {
            FullTime = false;
            PartTime = !PartTime;
            Either = false;
        }
        private void DoEither()
        {
            FullTime = false;
            PartTime = false;
            Either = !Either;
        }
    }
}
