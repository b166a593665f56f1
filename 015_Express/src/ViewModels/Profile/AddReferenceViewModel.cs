/*
 * Drives a screen that creates or edits one profile reference and can delete it. Prepare takes an
 * AddReferenceParameter, resets every validity and required flag, and in edit mode copies the
 * reference's fields into the bound properties. Setters clip text lengths or format phone numbers.
 * The Validate commands set the per-field validity flags and trim values. Business and home phone
 * are linked so that one valid phone makes the other optional. Saving checks every field, confirms
 * credentials, calls the profile service's create or update method according to the mode, and
 * closes with the shared request code.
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
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.Models;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Reference;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Parameters;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Lookup;
using Express.MobileApi.Dto.Parameters.Profile;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Dialog.Parameters;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Serilog;

namespace Express.ViewModels.Profile
{
    /// <summary>
    /// The screen name is resolved at runtime through RuntimeDefinedScreenName, which returns
    /// ViewTitle, so the reported name differs between adding and editing.
    /// </summary>
    [ScreenNameAttribute("RuntimeDefined")]
    public class AddReferenceViewModel : SaveProfileInfoBaseViewModel, IRuntimeDefinableScreenName
    {
        /// <summary>
        /// Id that IsNotPersonal compares the selected RefereceType against; when they match,
        /// PositionTitleValue and CompanyValue read as empty and are saved as empty.
        /// </summary>
        private const int _personalReferenceId = 3;
        /// <summary>
        /// Set once in Prepare and read by ViewTitle, DeleteVisible, DoSave and
        /// GetUpdateReferenceParamsFromFields to choose between the add and edit behaviour.
        /// </summary>
        private ProfileSectionStatus _profileSectionStatus;
        private IReference _reference;
        private string _nameValue;
        private string _positionTitleValue;
        private string _companyValue;
        private string _businessPhoneValue;
        private string _extValue;
        private string _homePhoneValue;
        private ListItemValueViewModel _selectedReferenceType;
        private ListItem _referenceType;
        /// <summary>
        /// Sentinel list item Id; selecting an item with this Id clears RefereceType instead of
        /// casting the item's Model.
        /// </summary>
        private const int NoItemSelectedId = -1;
        public string RuntimeDefinedScreenName => ViewTitle;

        public AddReferenceViewModel(IDataContext dataContext,
            ILogger logger,
            IAnalyticsService analyticsService,
            ISettingsService settingsService,
            IParameterService parameterService,
            IProcessHUDService processHUDService,
            IMvxNavigationService navigationService,
            IAccountService accountService) : base(dataContext, logger, analyticsService, settingsService, parameterService, processHUDService, navigationService, accountService)
        {
            CloseCommand = new MvxCommand(DoClose);
            // The lambda is async but MvxCommand does not await it, so the command returns at the
            // first await; UpdateListWithReferencesTypes catches its own service exceptions.
            DisplayReferenceTypeListCommand = new MvxCommand(async () => await ShowList());
            CurrentSelectionChangedCommand = new MvxCommand<ListItemValueViewModel>(SelectedValue);
            HideListCommand = new MvxCommand(HideList);
            SaveCommand = new MvxAsyncCommand(DoSave);
            DeleteCommand = new MvxAsyncCommand(DoDelete);
            ValidateNameCommand = new MvxCommand(ValidateName);
            ValidateHomePhoneCommand = new MvxCommand(ValidateHomePhone);
            ValidateBusinessPhoneCommand = new MvxCommand(ValidateBusinessPhone);
            ValidateCompanyCommand = new MvxCommand(ValidateCompany);
            ValidateExtCommand = new MvxCommand(ValidateExt);
            ValidatePositionTitleCommand = new MvxCommand(ValidatePositionTitle);
        }

        /// <summary>
        /// Anything other than an AddReferenceParameter returns at once, leaving Reference null and
        /// the mode at its default. InitializeFields must run before the phone setters below,
        /// because those setters read and rewrite the required flags.
        /// </summary>
        public override void Prepare(object parameters)
        {
            var addReferenceParameters = parameters as AddReferenceParameter;
            if (addReferenceParameters == null)
            {
                return;
            }
            _profileSectionStatus = addReferenceParameters.ProfileSectionStatus;
            
            InitializeFields();
            
            if (_profileSectionStatus == ProfileSectionStatus.Adding)
            {
                Reference = new Core.Models.Profile.Reference();
            }
            if (_profileSectionStatus == ProfileSectionStatus.Editing)
            {
                // Assigning Reference raises every property, and the fields are then filled one by
                // one. The reference type is applied after the text fields, and IsNotPersonal and
                // the masked getters follow from it.
                Reference = addReferenceParameters.Reference;
                NameValue = Reference.Name;
                PositionTitleValue = Reference.PositionTitle;
                CompanyValue = Reference.Company;
                PopulateViewWithFetchedData();
                // The business phone is set before the home phone, so its setter runs
                // ValidateHomePhone while the home phone is still unset. Example: with a valid
                // business phone and an empty home phone, the final ValidateBusinessPhone leaves
                // the business phone required and the home phone optional.
                BusinessPhoneValue = Reference.BusinessPhone;
                ExtValue = Reference.Ext;
                HomePhoneValue = Reference.HomePhone;
                ValidateBusinessPhone();
            }
        }

        /// <summary>
        /// Depends only on the mode. It is refreshed when Reference is assigned, because that
        /// setter raises all properties.
        /// </summary>
        public string ViewTitle
        {
            get
            {
                switch (_profileSectionStatus)
                {
                    case ProfileSectionStatus.Adding:
                        return GetTranslation("AddReference");
                    case ProfileSectionStatus.Editing:
                        return GetTranslation("EditReference");
                    default:
                        return string.Empty;
                }
            }
        }

        public string SaveTitle => GetTranslation("Save");

        public string DeleteReferenceTitle => GetTranslation("DeleteReference");

        public string NameTitle => GetTranslation("Name");

        public string PositionTitle => GetTranslation("PositionTitle");
        
        public string CompanyTitle => GetTranslation("Company");

        public string ReferenceTypeTitle => GetTranslation("ReferenceType");

        public string BussinessPhoneTitle => GetTranslation("BusinessPhone");
        public string ExtTitle => GetTranslation("Ext");

        public string HomePhoneTitle => GetTranslation("OtherPhone");

        public string DisplayListTitle => GetTranslation("SelectAReferenceType");

        public ICommand CloseCommand { get; private set; }

        public ICommand CurrentSelectionChangedCommand { get; private set; }

        public ICommand DisplayReferenceTypeListCommand { get; private set; }

        public ICommand HideListCommand { get; private set; }

        public ICommand SaveCommand { get; private set; }

        public ICommand DeleteCommand { get; private set; }

        /// <summary>
        /// RaiseAllPropertiesChanged makes every binding re-read its value, including titles and
        /// the masked getters.
        /// </summary>
        public IReference Reference
        {
            get => _reference;
            set
            {
                _reference = value;
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// A null type gives null != 3, which is true, so position and company stay visible until a
        /// personal type is chosen.
        /// </summary>
        public bool IsNotPersonal => RefereceType?.Id != _personalReferenceId;

        public string NameValue
        {
            get => _nameValue;
            set
            {
                // Length is clipped on every write. SaveEnabled is raised because saving needs a
                // non-empty name.
                _nameValue = value.LimitLength(ValidationConfiguration.FiftySignsPatternMaxLength);
                RaisePropertyChanged(() => NameValue);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }
        
        public ICommand ValidateNameCommand { get; set; }

        /// <summary>
        /// Validity is computed on the untrimmed value. TrimField then edits the backing field by
        /// reference, bypassing the setter, and NameValue is raised only when it reports a change.
        /// </summary>
        private void ValidateName()
        {
            IsNameValid = IsNameValueValid;
            RaisePropertyChanged(() => IsNameValid);
            RaisePropertyChanged(() => NameFormFieldErrorText);
            if (TrimField(ref _nameValue))
            {
                RaisePropertyChanged(() => NameValue);
            }
        }

        public string PositionTitleValue
        {
            // The stored value is kept while the type is personal, so switching back to another
            // type shows it again. Save reads this getter, so a personal reference sends an empty
            // string.
            get => IsNotPersonal ? _positionTitleValue : string.Empty;
            set
            {
                _positionTitleValue = value.LimitLength(ValidationConfiguration.FiftySignsPatternMaxLength);
                RaisePropertyChanged(() => PositionTitleValue);
            }
        }
        
        public ICommand ValidatePositionTitleCommand { get; set; }

        private void ValidatePositionTitle()
        {
            IsPositionValid = IsPositionValueValid;
            RaisePropertyChanged(() => IsPositionValid);
            RaisePropertyChanged(() => PositionTitleFormFieldErrorText);
            if (TrimField(ref _positionTitleValue))
            {
                RaisePropertyChanged(() => PositionTitleValue);
            }
        }

        public string CompanyValue
        {
            get => IsNotPersonal ? _companyValue : string.Empty;
            set
            {
                _companyValue = value.LimitLength(ValidationConfiguration.FiftySignsPatternMaxLength);
                RaisePropertyChanged(() => CompanyValue);
            }
        }
        
        public ICommand ValidateCompanyCommand { get; set; }

        private void ValidateCompany()
        {
            IsCompanyValid = IsCompanyValueValid;
            RaisePropertyChanged(() => IsCompanyValid);
            RaisePropertyChanged(() => CompanyFormFieldErrorText);
            if (TrimField(ref _companyValue))
            {
                RaisePropertyChanged(() => CompanyValue);
            }
        }

        public string BusinessPhoneValue
        {
            get => _businessPhoneValue;
            set
            {
                // After formatting, the home phone becomes optional only when the business phone
                // is valid and itself required. Example: a valid business phone with
                // IsBusinessPhoneRequired true gives IsHomePhoneRequired = !true || !true = false.
                // ValidateHomePhone then recomputes the pair.
                _businessPhoneValue = value.FormatPhoneNumber();
                var isBusinessPhoneValid = IsBusinessPhoneValueValid;
                IsHomePhoneRequired = !isBusinessPhoneValid || !IsBusinessPhoneRequired;
                ValidateHomePhone();
                RaisePropertyChanged(() => IsBusinessPhoneRequired);
                RaisePropertyChanged(() => BusinessPhoneValue);
                RaisePropertyChanged(() => IsHomePhoneRequired);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }
        
        public ICommand ValidateBusinessPhoneCommand { get; set; }
        
        /// <summary>
        /// ValidateBusinessPhone and ValidateHomePhone can call each other. Each clears the other
        /// field's required flag before the call, so the callee's recursive branch, which needs
        /// that flag set, cannot fire again. At most one nested call happens.
        /// </summary>
        private void ValidateBusinessPhone()
        {
            if (!BusinessPhoneValue.IsNullOrWhiteSpace())
            {
                IsBusinessPhoneValid = IsBusinessPhoneValueValid;
                // A filled, valid and required business phone releases the home phone. A filled
                // phone that is invalid or not required keeps the home phone required.
                if (IsBusinessPhoneValid && IsBusinessPhoneRequired)
                {
                    IsHomePhoneRequired = false;
                    ValidateHomePhone();
                }
                else
                {
                    IsHomePhoneRequired = true;
                }
            }
            else if (BusinessPhoneValue.IsNullOrWhiteSpace() && IsHomePhoneValueValid)
            {
                IsBusinessPhoneValid = true;
                IsHomePhoneRequired = true;
                IsBusinessPhoneRequired = false;
            }
            else
            {
                // When both phones lack a usable value, an empty business phone counts as an error
                // only while it is still required.
                IsBusinessPhoneValid = !IsBusinessPhoneRequired;
                IsHomePhoneRequired = true;
            }
            RaisePropertyChanged(() => IsBusinessPhoneValid);
            RaisePropertyChanged(() => IsHomePhoneRequired);
            RaisePropertyChanged(() => IsBusinessPhoneRequired);
            RaisePropertyChanged(() => BusinessPhoneFormFieldErrorText);
        }

        private void ValidateHomePhone()
        {
            // Mirrors ValidateBusinessPhone with the roles swapped: a filled, valid and required
            // home phone releases the business phone and re-validates it.
            if (!HomePhoneValue.IsNullOrWhiteSpace())
            {
                IsHomePhoneValid = IsHomePhoneValueValid;
                if (IsHomePhoneValid && IsHomePhoneRequired)
                {
                    IsBusinessPhoneRequired = false;
                    ValidateBusinessPhone();
                }
                else
                {
                    IsBusinessPhoneRequired = true;
                }

            }
            else if (HomePhoneValue.IsNullOrWhiteSpace() && IsBusinessPhoneValid)
            {
                IsHomePhoneValid = true;
                IsHomePhoneRequired = false;
                IsBusinessPhoneRequired = true;
            }
            else
            {
                // An empty home phone counts as an error only while it is still required. The
                // business phone is required again in this case.
                IsHomePhoneValid = !IsHomePhoneRequired;
                IsBusinessPhoneRequired = true;
            }
            RaisePropertyChanged(() => IsBusinessPhoneRequired);
            RaisePropertyChanged(() => IsHomePhoneValid);
            RaisePropertyChanged(() => IsHomePhoneRequired);
            RaisePropertyChanged(() => HomePhoneFormFieldErrorText);
        }

        public string ExtValue
        {
            get => _extValue;
            set
            {
                _extValue = value.LimitLength(ValidationConfiguration.SixSignsPatternMaxLength);
                RaisePropertyChanged(() => ExtValue);
            }
        }

        public ICommand ValidateExtCommand { get; set; }

        private void ValidateExt()
        {
            IsExtValid = IsExtValueValid;
            RaisePropertyChanged(() => IsExtValid);
            RaisePropertyChanged(() => ExtFormFieldErrorText);
            if (TrimField(ref _extValue))
            {
                RaisePropertyChanged(() => ExtValue);
            }
        }

        public string HomePhoneValue
        {
            get => _homePhoneValue;
            set
            {
                // The business phone becomes required unless the new home phone is valid and
                // required. Three branches follow. A valid home phone re-runs
                // ValidateBusinessPhone. When neither phone is valid, both become required.
                // Otherwise a valid, required business phone makes the home phone optional.
                _homePhoneValue = value.FormatPhoneNumber();
                var isHomePhoneValid = IsHomePhoneValueValid;
                IsBusinessPhoneRequired = !isHomePhoneValid || !IsHomePhoneRequired;
                if (isHomePhoneValid)
                {
                    ValidateBusinessPhone();
                }
                else if (!IsHomePhoneValueValid && !IsBusinessPhoneValueValid)
                {
                    IsBusinessPhoneRequired = true;
                    IsHomePhoneRequired = true;
                }
                else if(IsBusinessPhoneRequired && IsBusinessPhoneValueValid)
                {
                    IsHomePhoneRequired = false;
                }
                RaisePropertyChanged(() => IsHomePhoneRequired);
                RaisePropertyChanged(() => HomePhoneValue);
                RaisePropertyChanged(() => IsBusinessPhoneRequired);
                RaisePropertyChanged(() => SaveEnabled);
            }
        }
        
        public ICommand ValidateHomePhoneCommand { get; set; }
        
        /// <summary>
        /// Only the name is unconditionally mandatory. Each phone counts as missing only while its
        /// required flag is set.
        /// </summary>
        private bool IsNameEmpty()
        {
            return NameValue.IsNullOrWhiteSpace();
        }

        private bool IsBusinessPhoneEmpty()
        {
            return IsBusinessPhoneRequired && BusinessPhoneValue.IsNullOrWhiteSpace();
        }

        private bool IsOtherPhoneEmpty()
        {
            return IsHomePhoneRequired && HomePhoneValue.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// Enables saving once the name is filled and every phone still marked required is filled.
        /// Example: business phone required and filled, home phone optional and empty, gives true.
        /// Format is checked later by ValidateFields.
        /// </summary>
        public bool SaveEnabled => !IsNameEmpty() && !IsBusinessPhoneEmpty() && !IsOtherPhoneEmpty();

        /// <summary>
        /// Name and both phones must be non-empty and match their patterns. Position, company and
        /// ext pass when empty and are pattern-checked only when filled.
        /// </summary>
        private bool IsNameValueValid => !NameValue.IsNullOrWhiteSpace() &&
                                         Regex.IsMatch(NameValue, ValidationConfiguration.FiftySignsPattern);
        
        private bool IsPositionValueValid =>
            PositionTitleValue.IsNullOrWhiteSpace() || Regex.IsMatch(PositionTitleValue, ValidationConfiguration.FiftySignsPattern);

        private bool IsCompanyValueValid =>
            CompanyValue.IsNullOrWhiteSpace() || Regex.IsMatch(CompanyValue, ValidationConfiguration.FiftySignsPattern);

        private bool IsBusinessPhoneValueValid => !BusinessPhoneValue.IsNullOrWhiteSpace() &&
                                                  Regex.IsMatch(BusinessPhoneValue, ValidationConfiguration.ValidPhoneNumberPattern);

        private bool IsExtValueValid => ExtValue.IsNullOrWhiteSpace() || Regex.IsMatch(ExtValue, ValidationConfiguration.SixSignsPattern);

        private bool IsHomePhoneValueValid => !HomePhoneValue.IsNullOrWhiteSpace() &&
                                              Regex.IsMatch(HomePhoneValue, ValidationConfiguration.ValidPhoneNumberPattern);

        /// <summary>
        /// Passes when exactly one phone is filled and valid while the other is empty, or when both
        /// are filled and valid. Example: both empty gives (true) &amp;&amp; (true), so both must
        /// be valid and the result is false. A valid business phone with an empty home phone makes
        /// the second clause false, so the result is true.
        /// </summary>
        private bool ArePhoneValuesValid => (!BusinessPhoneValue.IsNullOrWhiteSpace() || !IsHomePhoneValueValid) &&
                                            (!HomePhoneValue.IsNullOrWhiteSpace() || !IsBusinessPhoneValueValid)
                                            ? IsHomePhoneValueValid && IsBusinessPhoneValueValid
                                            : true;

        /// <summary>
        /// Plain auto-properties with no change notification of their own, which is why each
        /// validator raises the ones it changes explicitly.
        /// </summary>
        public bool IsNameValid { get; set; }

        public bool IsPositionValid { get; set; }

        public bool IsCompanyValid { get; set; }

        public bool IsExtValid { get; set; }

        public bool IsBusinessPhoneValid { get; set; }

        public bool IsHomePhoneValid { get; set; }

        /// <summary>
        /// In this class these four flags are written only by InitializeFields.
        /// </summary>
        public bool IsNameRequired { get; set; }

        public bool IsPositionRequired { get; set; }

        public bool IsCompanyRequired { get; set; }

        public bool IsExtRequired { get; set; }

        public bool IsBusinessPhoneRequired { get; set; }

        public bool IsHomePhoneRequired { get; set; }

        /// <summary>
        /// The error texts read the backing fields rather than the getters, so position and company
        /// texts reflect the stored value even while the personal type masks it.
        /// </summary>
        public string NameFormFieldErrorText => TranslationIfEmpty(_nameValue);

        public string PositionTitleFormFieldErrorText => TranslationIfEmpty(_positionTitleValue);

        public string CompanyFormFieldErrorText => TranslationIfEmpty(_companyValue);

        public string ExtFormFieldErrorText => TranslationIfEmpty(_extValue);

        public string BusinessPhoneFormFieldErrorText => TranslationIfEmpty(_businessPhoneValue);

        public string HomePhoneFormFieldErrorText => TranslationIfEmpty(_homePhoneValue);

        /// <summary>
        /// Every field starts valid so no errors show before the user edits. Name and both phones
        /// start required, and the phone setters later relax one of the two phones.
        /// </summary>
        private void InitializeFields()
        {
            IsNameValid = true;
            IsPositionValid = true;
            IsCompanyValid = true;
            IsExtValid = true;
            IsBusinessPhoneValid = true;
            IsHomePhoneValid = true;
            IsNameRequired = true;
            IsPositionRequired = false;
            IsCompanyRequired = false;
            IsExtRequired = false;
            IsBusinessPhoneRequired = true;
            IsHomePhoneRequired = true;
        }

        /// <summary>
        /// Recomputed from the current values rather than from the Is*Valid flags, so it stays
        /// correct even if a flag is stale.
        /// </summary>
        private bool FieldsAreValid =>
            IsNameValueValid && !string.IsNullOrWhiteSpace(NameValue) &&
            IsPositionValueValid &&
            IsCompanyValueValid &&
            ArePhoneValuesValid && IsExtValueValid;

        public bool DeleteVisible => _profileSectionStatus != ProfileSectionStatus.Editing;
        
        public ListItemValueViewModel CurrentSelection
        {
            get => _selectedReferenceType;
            set
            {
                _selectedReferenceType = value;
                RaisePropertyChanged(() => CurrentSelection);
            }
        }

        /// <summary>
        /// Marks the list entry whose name equals the chosen type's name. With no type chosen, the
        /// entries' Selected flags are left as they were.
        /// </summary>
        private void UpdateSelection()
        {
            if (RefereceType != null)
            {
                foreach (var section in CurrentDisplayList)
                {
                    section.Selected = RefereceType.Name == section.Name;
                }
            }
        }
        
        public string ReferenceTypeValue => _referenceType?.Name;

        public ListItem RefereceType
        {
            get => _referenceType;
            set
            {
                _referenceType = value;
                RaisePropertyChanged(() => RefereceType);
                RaisePropertyChanged(() => ReferenceTypeValue);
                RaisePropertyChanged(() => IsNotPersonal);
            }
        }

        /// <summary>
        /// Write-only entry point that routes a binding assignment to the same handler as
        /// CurrentSelectionChangedCommand.
        /// </summary>
        public ListItemValueViewModel SelectValue
        {
            set => SelectedValue(value);
        }

        /// <summary>
        /// An item with the sentinel Id clears the type. Any other item's Model is cast to ListItem
        /// and the list highlight is refreshed.
        /// </summary>
        private void SelectedValue(ListItemValueViewModel value)
        {
            if (value.Id == NoItemSelectedId)
            {
                RefereceType = null;
            }
            else
            {
                RefereceType = (ListItem)value.Model;
                UpdateSelection();
            }
        }

        private IEnumerable<ListItemValueViewModel> _currentDisplayList = new List<ListItemValueViewModel>();
        
        public IEnumerable<ListItemValueViewModel> CurrentDisplayList
        {
            get => _currentDisplayList;
            // UpdateSelection runs before the change is raised, so a newly loaded list already
            // highlights the current type.
            set
            {
                _currentDisplayList = value;
                UpdateSelection();
                RaisePropertyChanged(() => CurrentDisplayList);
            }
        }

        /// <summary>
        /// The reference types are fetched again each time the list is opened, and the list is
        /// shown only after loading finishes.
        /// </summary>
        private async Task ShowList()
        {
            await UpdateListWithReferencesTypes();
            IsListVisible = true;
            RaisePropertyChanged(() => CurrentSelection);
        }

        /// <summary>
        /// Applies the stored type only when it has a non-zero Id and a non-blank name. The backing
        /// selection field is written directly, so CurrentSelection raises no change here.
        /// </summary>
        private void PopulateViewWithFetchedData()
        {
            if (Reference.ReferenceType.Id != 0 && !Reference.ReferenceType.Name.IsNullOrWhiteSpace())
            {
                _selectedReferenceType = new ListItemValueViewModel(Reference.ReferenceType);
                RefereceType = (ListItem)_selectedReferenceType.Model;
            }
        }

        private async Task UpdateListWithReferencesTypes()
        {
            try
            {
                var hudGuid = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));
                var response = await DataContext.LookupService.GetReferencesType();
                // A response without items leaves the previously shown list in place.
                if (response.Value?.Items != null)
                {
                    CurrentDisplayList = response.Value.Items.Select(s => new ListItemValueViewModel(s)).ToList();
                }

                ProcessHUDService.HideDialog(hudGuid);
            }
            catch (Exception e)
            {
                await HandleUnhandledServiceException(e);
            }
        }

        private void DoClose()
        {
            // Closing without saving returns an empty list under the shared request code.
            IEnumerable<IReference> result = new List<IReference>();
            this.CloseWithResult(this, AddReferenceParameter.AddReferenceRequestCode, result);
        }

        /// <summary>
        /// Every validator runs so all flags and error texts refresh on screen. The home phone runs
        /// before the business phone so that the business phone's final pass settles the required
        /// flags.
        /// </summary>
        private bool ValidateFields()
        {
            ValidateName();
            ValidateHomePhone();
            ValidateBusinessPhone();
            ValidateCompany();
            ValidateExt();
            ValidatePositionTitle();
            return FieldsAreValid;
        }
        /// <summary>
        /// The spinner id lives outside the try so the catch can hide a spinner that was already
        /// shown.
        /// </summary>
        private async Task DoSave()
        {
            string hudGuid = null;
            try
            {
                if (!ValidateFields())
                {
                    return;
                }

                IEnumerable<IReference> references = new List<IReference>();

                // When credentials cannot be confirmed, the screen closes with an empty result and
                // nothing is saved.
                if (!await EnsureNewUserCredentials())
                {
                    this.CloseWithResult(this, AddReferenceParameter.AddReferenceRequestCode, references);
                    return;
                }
                hudGuid = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));
                // Both modes hide the spinner before the result dialog. On success they show a
                // confirmation and close with the empty list; on failure they stay open with an
                // error dialog.
                switch (_profileSectionStatus)
                {
                    case ProfileSectionStatus.Adding:
                        var createReferenceParams = GetCreateReferenceParamsFromFields();
                        var createReferenceResponse = await DataContext.ProfileService.SaveReferenceMethod(createReferenceParams);
                        ProcessHUDService.HideDialog(hudGuid);
                        if (createReferenceResponse.Succeed)
                        {
                            await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                            this.CloseWithResult(this, AddReferenceParameter.AddReferenceRequestCode, references);
                        }
                        else
                        {
                            await ShowStandardErrorDialog(createReferenceResponse);
                        }
                        break;
                    case ProfileSectionStatus.Editing:
                        var updateReferenceParams = GetUpdateReferenceParamsFromFields();
                        var updateReferenceResponse = await DataContext.ProfileService.UpdateReferenceMethod(updateReferenceParams);
                        ProcessHUDService.HideDialog(hudGuid);
                        if (updateReferenceResponse.Succeed)
                        {
                            await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
                            this.CloseWithResult(this, AddReferenceParameter.AddReferenceRequestCode, references);
                        }
                        else
                        {
                            await ShowStandardErrorDialog(updateReferenceResponse);
                        }
                        break;
                }
            }
            catch (Exception exception)
            {
                ProcessHUDService.HideDialog(hudGuid);
                await HandleUnhandledServiceException(exception);
            }
        }

        /// <summary>
        /// The name is trimmed without a null check, since ValidateFields has already required it.
        /// The position and company values come from the masked getters, so they are empty for the
        /// personal type.
        /// </summary>
        private CreateReferenceParams GetCreateReferenceParamsFromFields()
        {
            return new CreateReferenceParams
            {
                Name = NameValue.Trim(),
                PositionTitle = PositionTitleValue?.Trim(),
                Company = CompanyValue?.Trim(),
                ReferenceType = _referenceType,
                BusinessPhone = BusinessPhoneValue?.Trim(),
                Ext = ExtValue?.Trim(),
                HomePhone = HomePhoneValue?.Trim()
            };
        }

        /// <summary>
        /// The Id is copied only in edit mode, which is the only mode in which DoSave calls this
        /// method.
        /// </summary>
        private UpdateReferenceParams GetUpdateReferenceParamsFromFields()
        {
            var updateReferenceParams = new UpdateReferenceParams();
            if (_profileSectionStatus == ProfileSectionStatus.Editing)
            {
                updateReferenceParams.Id = _reference.Id;
            }
            updateReferenceParams.Name = NameValue.Trim();
            updateReferenceParams.PositionTitle = PositionTitleValue?.Trim();
            updateReferenceParams.Company = CompanyValue?.Trim();
            updateReferenceParams.ReferenceType = _referenceType;
            updateReferenceParams.BusinessPhone = BusinessPhoneValue?.Trim();
            updateReferenceParams.Ext = ExtValue?.Trim();
            updateReferenceParams.HomePhone = HomePhoneValue?.Trim();
            return updateReferenceParams;
        }
        
        /// <summary>
        /// Deletes the current reference with Force set. On success it closes with the service's
        /// returned value, while the save paths return an empty list.
        /// </summary>
        private async Task DoDelete()
        {
            try
            {
                var hudGuid = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Deleting")));

                var response = await DataContext.ProfileService.DeleteReferenceMethod(new RemoveReferenceParams(){Id = _reference.Id, Force = true});

                ProcessHUDService.HideDialog(hudGuid);

                if (response.Succeed)
                {
                    var result = response.Value;
                    this.CloseWithResult(this, AddReferenceParameter.AddReferenceRequestCode, result);
                }
                else
                {
                    await ShowStandardErrorDialog(response);
                }
            }
            catch (Exception exception)
            {
                await HandleUnhandledServiceException(exception);
            }
        }
    }
}
