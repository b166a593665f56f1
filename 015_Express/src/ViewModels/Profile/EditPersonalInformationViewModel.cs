/*
 * Backs a screen for editing a person's names, phone numbers, email and postal address, then
 * saving them through the profile service. Prepare fills the fields from the passed personal
 * information, loads the countries, then resets every validity flag and computes the required
 * flags from the loaded values. Per-field validate commands fired by the view set the validity
 * flags and trim the stored values. Phone and email validation call each other so that their
 * required flags track each other. Filling any address part makes the rest of the address
 * required. Country and state pickers share one list, and SaveChanges reruns the validators before
 * sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Express.Configuration;
using Express.CustomAttributes;
using Express.Extensions;
using Express.Helpers;
using Express.Interfaces;
using Express.Interfaces.Dialog;
using Express.MobileApi.Dto.Interfaces.ApplicationProfile.Profile;
using Express.MobileApi.Dto.Interfaces.Lookup;
using Express.MobileApi.Dto.Interfaces.Shared;
using Express.MobileApi.Dto.Parameters.ApplicationProfile;
using Express.MobileApi.Dto.Parameters.Shared;
using Express.Services.Dialog.Parameters;
using Express.Services.Facade;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Express.Core.Services.Data;
using Serilog;

namespace Express.ViewModels.Profile
{
	/// <summary>
	/// Holds an editable copy of the profile fields; nothing is sent until SaveChanges passes
	/// validation.
	/// </summary>
	[ScreenName("Edit Personal Information")]
	public class EditPersonalInformationViewModel : BaseViewModel
	{
		#region Fields

		private string _countrySpecificHeaderText;

	    private string _firstName;
		private string _middleName;
		private string _lastName;
		private string _phone;
		private string _homePhone;
		private string _emailAddress;
		private string _addressLine1;
	    private string _addressLine2;
		private string _cityName;
        private ICountry _country;
		private IState _state;
		private string _zipCode;

 
	    /// <summary>
	    /// Items in the shared picker; ShowList, UpdateCountriesValuesAsync and
	    /// UpdateListWithStates each replace it as a whole.
	    /// </summary>
	    private IEnumerable<ListItemValueViewModel> _currentDisplayList;
		/// <summary>
		/// A separate remembered selection for each list; CurrentSelection reads and writes
		/// whichever one _displayListType names.
		/// </summary>
		private ListItemValueViewModel _selectedCountryValue;
		private ListItemValueViewModel _selectedStateValue;
		/// <summary>
		/// Which list the shared picker shows; it must be set before CurrentSelection is written.
		/// </summary>
		private DisplayList _displayListType;
		/// <summary>
		/// Kept from Prepare so that SaveChanges can send its Id.
		/// </summary>
		private IPersonalInformation _personalInfo;
		/// <summary>
		/// Comes from the navigation parameters and picks both the header text and the default
		/// country in FillData.
		/// </summary>
		private ICountry _countrySeekingWorkIn;
		/// <summary>
		/// Supported countries; when this arrives empty, GetCountriesAsync fetches them.
		/// </summary>
		private IEnumerable<ICountry> _countries;

		#endregion

		#region Properties

		public string Title => GetTranslation("EditPersonalInformation");
		public string FirstNameLabelText => GetTranslation("FirstName");
		public string MiddleNameLabelText => GetTranslation("MiddleName");
		public string LastNameLabelText => GetTranslation("LastName");
		public string PhoneLabelText => GetTranslation("PhoneNumber");
		public string HomePhoneLabelText => GetTranslation("HomePhone");
		public string EmailAddressLabelText => GetTranslation("EmailAddress");
		public string AddressLine1LabelText => GetTranslation("AddressLine1");
		public string AddressLine2LabelText => GetTranslation("AddressLine2");
		public string CityNameLabelText => GetTranslation("City");
		public string CountryLabelText => GetTranslation("Country");
		/// <summary>
		/// Canadian addresses label the subdivision Province; any other country, or no country,
		/// shows State.
		/// </summary>
		public string StateOrProvinceLabelText => Country?.Id == AddressConstants.CanadaId ? GetTranslation("Province") : GetTranslation("State");

		/// <summary>
		/// Reads IsLivingInCanada, which the Country setter refreshes before it raises this label.
		/// </summary>
		public string ZipCodeLabelText => IsLivingInCanada ? GetTranslation("PostalCode") : GetTranslation("ZipCode");

		public string SaveButtonTitle => GetTranslation("Save");

		public string SeekingWorkInText => GetTranslation("SeekingWorkIn");

		/// <summary>
		/// Pull to refresh is off while a picker list is shown; HideList and ShowList re-raise this
		/// after IsListVisible changes.
		/// </summary>
		public bool IsPullToRefreshEnabled => !IsListVisible;

		public string CountrySpecificHeaderText
		{
			get => _countrySpecificHeaderText;

			set => SetProperty(ref _countrySpecificHeaderText, value);
		}

	    #region first name

	    public string FirstName
		{
			get => _firstName;
			set
			{
				// Input past the name length limit is cut here. SaveEnabled is re-raised because
				// it depends on the first name being non-blank.
				_firstName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
				RaisePropertyChanged(() => FirstName);
			    RaisePropertyChanged(() => SaveEnabled);
			}
		}

		public ICommand ValidateFirstNameCommand { get; private set; }

		/// <summary>
		/// First name is required, so blank fails; otherwise the trimmed value must match the name
		/// pattern. Matching runs on the trimmed text before TrimField trims the stored value, and
		/// the property is re-raised only when TrimField returns true.
		/// </summary>
		private void ValidateFirstName()
		{
			IsFirstNameValid = !FirstName.IsNullOrWhiteSpace() && Regex.IsMatch(FirstName.Trim(), ValidationConfiguration.ValidNamePattern);

			RaisePropertyChanged(() => IsFirstNameValid);
			RaisePropertyChanged(() => FirstNameFormFieldErrorText);
			if (TrimField(ref _firstName))
			{
				RaisePropertyChanged(() => FirstName);
			}
		}

		#endregion

		#region middle name

		public string MiddleName
		{
			get => _middleName;
			set
			{
				// Middle name is not part of SaveEnabled, so only its own change is raised.
				_middleName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
				RaisePropertyChanged(() => MiddleName);
			}
		}

		public ICommand ValidateMiddleNameCommand { get; private set; }

		/// <summary>
		/// Optional: blank passes, and any other value must match the 20-character universal
		/// pattern after trimming. ValidateFields does not call this, so the flag changes only
		/// through its command or through InitializeFields.
		/// </summary>
		private void ValidateMiddleName()
		{
			IsMiddleNameValid = MiddleName.IsNullOrWhiteSpace() || (Regex.IsMatch(MiddleName.Trim(), ValidationConfiguration.Universal20AllowedCharactersPattern));

			RaisePropertyChanged(() => IsMiddleNameValid);
			RaisePropertyChanged(() => MiddleNameFormFieldErrorText);
			if (TrimField(ref _middleName))
			{
				RaisePropertyChanged(() => MiddleName);
			}
		}

		#endregion
		
		#region last name
		
		public string LastName
		{
			get => _lastName;
			set
			{
				_lastName = value.LimitLength(ValidationConfiguration.NamePatternMaxLength);
				RaisePropertyChanged(() => LastName);
			    RaisePropertyChanged(() => SaveEnabled);
			}
		}

		public ICommand ValidateLastNameCommand { get; private set; }

		/// <summary>
		/// Same rule as first name: required, and matched against the name pattern after trimming.
		/// </summary>
		private void ValidateLastName()
		{
			IsLastNameValid = !LastName.IsNullOrWhiteSpace() && (Regex.IsMatch(LastName.Trim(), ValidationConfiguration.ValidNamePattern));

			RaisePropertyChanged(() => IsLastNameValid);
			RaisePropertyChanged(() => LastNameFormFieldErrorText);
			if (TrimField(ref _lastName))
			{
				RaisePropertyChanged(() => LastName);
			}
		}

		#endregion
		
		#region phone
		
		public string Phone
		{
			get => _phone;
			set
			{
                // Formatting runs before the 255-character cut, so the limit applies to the
                // formatted text.
                _phone = value.FormatPhoneNumber().LimitLength(255);

			    var validMobileNumber = IsPhonePatternValid();

			    // Email becomes required when this phone fails the pattern or when phone is not
			    // required. Example: with IsPhoneRequired true and a matching number, email stops
			    // being required and ValidateEmail re-checks it.
			    IsEmailAddressRequired = !validMobileNumber || !IsPhoneRequired;

				if (validMobileNumber)
				{
					ValidateEmail();
				}

				RaisePropertyChanged(() => Phone);
				RaisePropertyChanged(() => SaveEnabled);
				RaisePropertyChanged(() => IsEmailAddressRequired);
			}
		}

		public ICommand ValidatePhoneCommand { get; private set; }

		/// <summary>
		/// Phone and email each make the other optional. A non-blank phone that matches and is
		/// required clears the email requirement and then runs ValidateEmail. Because
		/// IsEmailAddressRequired is already false at that point, ValidateEmail takes a branch that
		/// does not call back, so the mutual calls stop after one step.
		/// </summary>
		private void ValidatePhone()
		{
			if (!Phone.IsNullOrWhiteSpace())
			{
				IsPhoneValid = IsPhonePatternValid();

				if (IsPhoneValid && IsPhoneRequired)
				{
					IsEmailAddressRequired = false;
					ValidateEmail();
				}
				else
				{
					IsEmailAddressRequired = true;
				}

			}
			else
			{
				// A blank phone is required only when email is blank or invalid. Example: with a
				// blank phone and a valid email, IsPhoneRequired is false and IsPhoneValid is
				// true.
				IsPhoneRequired = !IsEmailAddressValid || EmailAddress.IsNullOrWhiteSpace();

				IsPhoneValid = !IsPhoneRequired;
				IsEmailAddressRequired = true;
			}

			RaisePropertyChanged(() => IsPhoneRequired);
			RaisePropertyChanged(() => IsPhoneValid);
			RaisePropertyChanged(() => IsEmailAddressRequired);
			RaisePropertyChanged(() => PhoneFormFieldErrorText);
		    RaisePropertyChanged(() => SaveEnabled);
			if (TrimField(ref _phone))
			{
				RaisePropertyChanged(() => Phone);
			}

		}

		/// <summary>
		/// Matches the stored, already formatted phone without trimming it.
		/// </summary>
		private bool IsPhonePatternValid()
		{
		    return Regex.IsMatch(Phone, ValidationConfiguration.ValidPhoneNumberPattern);
		}

		#endregion

		#region home phone

		public string HomePhone
		{
			get => _homePhone;
			set
			{
				// Home phone does not affect SaveEnabled or the email requirement, so only its own
				// change is raised.
				_homePhone = value.FormatPhoneNumber();
				RaisePropertyChanged(() => HomePhone);
			}
		}

		public ICommand ValidateHomePhoneCommand { get; private set; }

		/// <summary>
		/// Optional: blank passes; otherwise the value must match the same phone pattern as Phone.
		/// </summary>
		private void ValidateHomePhone()
		{
			IsHomePhoneValid = HomePhone.IsNullOrWhiteSpace() || Regex.IsMatch(HomePhone, ValidationConfiguration.ValidPhoneNumberPattern);

			RaisePropertyChanged(() => IsHomePhoneValid);
			RaisePropertyChanged(() => HomePhoneFormFieldErrorText);
			if (TrimField(ref _homePhone))
			{
				RaisePropertyChanged(() => HomePhone);
			}
		}

		#endregion

		#region email

		public string EmailAddress
		{
			get => _emailAddress;
			set
			{
				_emailAddress = value.LimitLength(ValidationConfiguration.EmailPatternMaxLength);

				// Mirror of the Phone setter. Phone stays required while this email fails the
				// pattern or while email is not required, and a matching email triggers
				// ValidatePhone.
				var validEmail = IsEmailAddressPatternValid();

				IsPhoneRequired = !validEmail || !IsEmailAddressRequired;

				if (validEmail)
				{
					ValidatePhone();
				}

				RaisePropertyChanged(() => EmailAddress);
				RaisePropertyChanged(() => SaveEnabled);

				RaisePropertyChanged(() => IsPhoneRequired);
			}
		}

		public ICommand ValidateEmailCommand { get; private set; }

		/// <summary>
		/// Mirror of ValidatePhone. A valid, required email clears the phone requirement before it
		/// calls ValidatePhone, which then takes a branch that does not call back. A blank email
		/// stays required, and is marked invalid, when the phone is blank or invalid.
		/// </summary>
		private void ValidateEmail()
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
				IsEmailAddressRequired = !IsPhoneValid || Phone.IsNullOrWhiteSpace();

				IsEmailAddressValid = !IsEmailAddressRequired;
				IsPhoneRequired = true;
			}

			RaisePropertyChanged(() => IsEmailAddressRequired);
			RaisePropertyChanged(() => IsEmailAddressValid);
			RaisePropertyChanged(() => IsPhoneRequired);
			RaisePropertyChanged(() => EmailAddressFormFieldErrorText);
		    RaisePropertyChanged(() => SaveEnabled);
			if (TrimField(ref _emailAddress))
			{
				RaisePropertyChanged(() => EmailAddress);
			}
		}

		/// <summary>
		/// Trims before matching, so surrounding spaces never make the pattern fail.
		/// </summary>
		private bool IsEmailAddressPatternValid()
		{
		    return Regex.IsMatch(EmailAddress.Trim(), ValidationConfiguration.ValidEmailAddressPattern);
		}

		#endregion
		
		#region city

		public ICommand ValidateCityNameCommand { get; private set; }

		/// <summary>
		/// City is required once any address part is filled; otherwise blank passes. A non-blank
		/// city must match the city pattern either way, and it is matched untrimmed.
		/// </summary>
		private void ValidateCityName()
		{
			if (GetAddressFieldRequisite())
			{
				IsCityValid = !(CityName.IsNullOrWhiteSpace()) && Regex.IsMatch(CityName, ValidationConfiguration.CityPattern);
			}
			else
			{
				IsCityValid = CityName.IsNullOrWhiteSpace() || Regex.IsMatch(CityName, ValidationConfiguration.CityPattern);
			}

			RaisePropertyChanged(() => IsCityValid);
			RaisePropertyChanged(() => CityFormFieldErrorText);
			if (TrimField(ref _cityName))
			{
				RaisePropertyChanged(() => CityName);
			}
		}

	    #endregion

		#region zip code

		public ICommand ValidateZipCodeCommand { get; private set; }

		private void ValidateZipCode()
		{
            // The zip is required while the address is required. A non-empty zip must always
            // match the zip pattern.
            if (GetAddressFieldRequisite())
			{
				IsZipCodeValid = !ZipCode.IsNullOrWhiteSpace() && Regex.IsMatch(ZipCode, ValidationConfiguration.ZipPattern);
			}
			else
			{
				IsZipCodeValid = ZipCode.IsNullOrWhiteSpace() || Regex.IsMatch(ZipCode, ValidationConfiguration.ZipPattern);
			}

			RaisePropertyChanged(() => IsZipCodeValid);
            RaisePropertyChanged(() => ZipCodeFormFieldErrorText);
            if (TrimField(ref _zipCode))
			{
				RaisePropertyChanged(() => ZipCode);
			}
		}

		#endregion

	    #region country

        /// <summary>
        /// Expression-bodied, so each read builds a new command; these four are not created in
        /// SetupCommands.
        /// </summary>
        public ICommand ValidateCountryCommand => new MvxCommand(ValidateCountry);

        #endregion

        #region address line1

        public ICommand ValidateAddressLine1Command => new MvxCommand(ValidateAddressLine1);

        #endregion
       
        #region address line2

        public ICommand ValidateAddressLine2Command => new MvxCommand(ValidateAddressLine2);

        #endregion

        #region state

        public ICommand ValidateStateOrProvinceCommand => new MvxCommand(ValidateStateOrProvince);

        #endregion

        #region validate methods
        /// <summary>
        /// Country is checked only for presence: it fails when the address is required and no
        /// country name is set.
        /// </summary>
        private void ValidateCountry()
		{
			if (GetAddressFieldRequisite() && CountryName.IsNullOrWhiteSpace())
			{
				IsCountryValid = false;
			}
			else
			{
				IsCountryValid = true;
			}

			RaisePropertyChanged(() => IsCountryValid);

			RaisePropertyChanged(() => CountryFormFieldErrorText);
		}

		/// <summary>
		/// Same required-or-optional rule as city, but the trimmed value is matched against the
		/// 40-character universal pattern.
		/// </summary>
		private void ValidateAddressLine1()
		{
			if (GetAddressFieldRequisite())
			{
				IsAddressLine1Valid = !AddressLine1.IsNullOrWhiteSpace() && Regex.IsMatch(AddressLine1.Trim(), ValidationConfiguration.Universal40AllowedCharactersPattern);
			}
			else
			{
				IsAddressLine1Valid = AddressLine1.IsNullOrWhiteSpace() || Regex.IsMatch(AddressLine1.Trim(), ValidationConfiguration.Universal40AllowedCharactersPattern);
			}

			RaisePropertyChanged(() => IsAddressLine1Valid);
			RaisePropertyChanged(() => AddressLine1FormFieldErrorText);
			if (TrimField(ref _addressLine1))
			{
				RaisePropertyChanged(() => AddressLine1);
			}
		}

		private void ValidateAddressLine2()
		{
            IsAddressLine2Valid = AddressLine2.IsNullOrWhiteSpace() || Regex.IsMatch(AddressLine2.Trim(), ValidationConfiguration.Universal40AllowedCharactersPattern);

			RaisePropertyChanged(() => IsAddressLine2Valid);
			RaisePropertyChanged(() => AddressLine2FormFieldErrorText);
			if (TrimField(ref _addressLine2))
			{
				RaisePropertyChanged(() => AddressLine2);
			}
		}

        /// <summary>
        /// State is checked only for presence, like country. Example: a zip code alone makes the
        /// address required, so an empty state then fails.
        /// </summary>
        private void ValidateStateOrProvince()
        {
            if (GetAddressFieldRequisite() && StateName.IsNullOrWhiteSpace())
            {
            	IsStateOrProvinceValid = false;
            }
            else
            {
            	IsStateOrProvinceValid = true;
            }

            RaisePropertyChanged(() => IsStateOrProvinceValid);

            RaisePropertyChanged(() => StateOrProvinceFormFieldErrorText);
        }
        
		#endregion
        
        /// <summary>
        /// Both flags must hold. A blank contact field that is not required has its flag set true
        /// by its validator, so a single empty contact method still passes.
        /// </summary>
        private bool IsPhoneOrEmailAddressValid => IsPhoneValid && IsEmailAddressValid;
	    
		#region Address

		public string AddressLine1
	    {
			get => _addressLine1;
	        set
	        {
				_addressLine1 = value.LimitLength(ValidationConfiguration.AddressLinePatternMaxLength);
	            RaisePropertyChanged(() => AddressLine1);
	            RaisePropertyChanged(() => SaveEnabled);
	            RaiseAddressPropertiesChanged();
	        }
		}

		public string AddressLine2
		{
			get => _addressLine2;
			set
			{
				_addressLine2 = value.LimitLength(ValidationConfiguration.AddressLinePatternMaxLength);
	            RaisePropertyChanged(() => AddressLine2);
	            RaiseAddressPropertiesChanged();
	        }
	    }

	    public string CityName
	    {
			get => _cityName;
			set
	        {
				_cityName = value.LimitLength(ValidationConfiguration.CityPatternMaxLength);
	            RaisePropertyChanged(() => CityName);
	            RaiseAddressPropertiesChanged();
	        }
		}

		/// <summary>
		/// Changing the country always clears the state through the State setter, which raises its
		/// own notifications. The Canada flag and the labels that depend on it are then refreshed.
		/// </summary>
		public ICountry Country
		{
			get => _country;
			set
			{
				_country = value;
				State = null;
				IsLivingInCanada = _country?.Id == AddressConstants.CanadaId;
				RaisePropertyChanged(() => Country);
				RaisePropertyChanged(() => StateOrProvinceLabelText);
				RaisePropertyChanged(() => StateSelectEnabled);
				RaisePropertyChanged(() => IsLivingInCanada);
				RaisePropertyChanged(() => ZipCodeLabelText);
				RaiseAddressPropertiesChanged();
			}
		}

		public string CountryName => Country?.Name;

		/// <summary>
		/// The state picker opens only once a country is chosen.
		/// </summary>
		public bool StateSelectEnabled => Country != null;

		public IState State
		{
			get => _state;
			set
			{
				_state = value;
				RaisePropertyChanged(() => State);
				RaiseAddressPropertiesChanged();
			}
		}

		public string StateName => State?.Name;

		public string ZipCode
		{
			get => _zipCode;
			set
			{
				_zipCode = value.LimitLength(ValidationConfiguration.ZipPatternMaxLength);
				RaisePropertyChanged(() => ZipCode);
				RaiseAddressPropertiesChanged();
			}
		}		
		#endregion

		private bool IsNameEmpty()
		{
			return StringExtensions.IsNullOrWhiteSpace(FirstName);
		}

		private bool IsLastNameEmpty()
		{
			return StringExtensions.IsNullOrWhiteSpace(LastName);
		}

        /// <summary>
        /// Mobile number counts as missing only while it is required; InitializeFields and the
        /// phone and email validators decide that.
        /// </summary>
        private bool IsMobileNumberEmpty()
        {
            return IsPhoneRequired && StringExtensions.IsNullOrWhiteSpace(Phone);
        }

        private bool IsEmailAddressEmpty()
        {
            // Like the mobile number, email counts as missing only while it is required.
            return IsEmailAddressRequired && StringExtensions.IsNullOrWhiteSpace(EmailAddress);
        }

        private bool IsAddressLineEmpty()
        {
            return StringExtensions.IsNullOrWhiteSpace(AddressLine1);
        }

        private bool IsCityEmpty()
        {
            return StringExtensions.IsNullOrWhiteSpace(CityName);
        }

        private bool IsCountryNameEmpty()
        {
            return StringExtensions.IsNullOrWhiteSpace(CountryName);
        }

		private bool IsProvinceOrStateEmpty()
		{
			return StringExtensions.IsNullOrWhiteSpace(StateName);
		}

		private bool IsZipCodeEmpty()
		{
			return StringExtensions.IsNullOrWhiteSpace(ZipCode);
		}

		public bool SaveEnabled => !IsNameEmpty() &&
		                           !IsLastNameEmpty() &&
		                           !IsMobileNumberEmpty() &&
		                           !IsEmailAddressEmpty() &&
		                           !IsAddressLineEmpty() &&
		                           !IsCityEmpty() &&
		                           !IsCountryNameEmpty() &&
		                           !IsProvinceOrStateEmpty() &&
		                           !IsZipCodeEmpty();

		public ICountry CountrySeekingWorkIn { get; private set; }

        /// <summary>
        /// The seeking-work country is shown but never editable here, and it always counts as
        /// valid.
        /// </summary>
        public bool CountrySeekingWorkInEnabled => false;

	    public bool IsCountrySeekingWorkInValid => true;

		public bool IsLivingInCanada { get; private set; }

		/// <summary>
		/// Only re-raises the address flags and SaveEnabled. It does not recompute them, so they
		/// keep whatever the validators last set.
		/// </summary>
		public void RaiseAddressPropertiesChanged()
		{
            RaisePropertyChanged(() => IsAddressLine1Valid);
            RaisePropertyChanged(() => IsCityValid);
            RaisePropertyChanged(() => IsCountryValid);
			RaisePropertyChanged(() => IsStateOrProvinceValid);
            RaisePropertyChanged(() => IsZipCodeValid);
            RaisePropertyChanged(() => SaveEnabled);
        }

        #endregion

		/// <summary>
		/// The state list is titled by country, for the United States or Canada. The country list,
		/// and a state list for any other country, fall back to the country title.
		/// </summary>
		public string DisplayListTitle
		{
			get
			{
				if (_displayListType == DisplayList.States && Country?.Id == AddressConstants.UnitedStatesId)
				{
					return GetTranslation("SelectAState");
				}

				if (_displayListType == DisplayList.States && Country?.Id == AddressConstants.CanadaId)
				{
					return GetTranslation("SelectAProvince");
				}

				return GetTranslation("SelectACountry");
			}
		}

		public IEnumerable<ListItemValueViewModel> CurrentDisplayList
		{
			get => _currentDisplayList;
			set => SetProperty(ref _currentDisplayList, value);
		} //The list that is currently selected, between countries and states

		/// <summary>
		/// Reads and writes the selection of the list named by _displayListType, then marks the
		/// matching item in the shown list.
		/// </summary>
		public ListItemValueViewModel CurrentSelection
		{
			get => _displayListType == DisplayList.States ? _selectedStateValue : _selectedCountryValue;
			set
			{
				if (_displayListType == DisplayList.States)
				{
					_selectedStateValue = value;
				}
				else
				{
					_selectedCountryValue = value;
				}

				UpdateListSelection();
				RaisePropertyChanged(() => CurrentSelection);
			}
		}

		/// <summary>
		/// Runs after FillData in Prepare. The required flags therefore reflect the loaded values,
		/// while every validity flag starts true, so no error shows until a validator runs.
		/// Example: with a phone and no email, IsPhoneRequired is true and IsEmailAddressRequired
		/// is false.
		/// </summary>
		private void InitializeFields()
		{
			IsFirstNameValid = true;
			IsMiddleNameValid = true;
			IsLastNameValid = true;
			IsPhoneValid = true;
			IsHomePhoneValid = true;
			IsEmailAddressValid = true;
			IsCityValid = true;
			IsAddressLine1Valid = true;
			IsAddressLine2Valid = true;
			IsCountryValid = true;
			IsStateOrProvinceValid = true;
			IsZipCodeValid = true;

			IsFirstNameRequired = true;
			IsLastNameRequired = true;
			IsHomePhoneRequired = false;
			IsPhoneRequired = StringExtensions.IsNullOrWhiteSpace(EmailAddress);
			IsEmailAddressRequired = StringExtensions.IsNullOrWhiteSpace(Phone);
			IsAddressLine1Required = !StringExtensions.IsNullOrWhiteSpace(CityName) || GetAddressFieldRequisite();
            IsCityNameRequired = GetAddressFieldRequisite(); 
            IsCountryRequired = GetAddressFieldRequisite();
			IsRequisiteOrProvinceRequired = GetAddressFieldRequisite();
			IsZipCodeRequired = !StringExtensions.IsNullOrWhiteSpace(ZipCode) || GetAddressFieldRequisite();
			// State is required only when a country is set and either a state or some other
			// address part is present.
			IsStateOrProvinceRequired = StateSelectEnabled && (!StringExtensions.IsNullOrWhiteSpace(StateName) || GetAddressFieldRequisite());
		}

		#region validation flags

		/// <summary>
		/// Plain auto-properties: setting one raises nothing, which is why each validator follows
		/// its assignments with explicit RaisePropertyChanged calls.
		/// </summary>
		public bool IsFirstNameValid { get; set; }

		public bool IsMiddleNameValid { get; set; }

		public bool IsLastNameValid { get; set; }

		public bool IsPhoneValid { get; set; }

		public bool IsHomePhoneValid { get; set; }

		public bool IsEmailAddressValid { get; set; }

		public bool IsAddressLine1Valid { get; set; } 

        public bool IsAddressLine2Valid { get; set; }

        public bool IsCityValid { get; set; }

        public bool IsCountryValid { get; set; }

		public bool IsStateOrProvinceValid { get; set; }

        public bool IsZipCodeValid { get; set; }

		public bool IsFirstNameRequired { get; set; }

        public bool IsLastNameRequired { get; set; }

        public bool IsPhoneRequired { get; set; }

        public bool IsHomePhoneRequired { get; set; }

        public bool IsEmailAddressRequired { get; set; }

        public bool IsAddressLine1Required { get; set; }

	    public bool IsCityNameRequired { get; set; }

		public bool IsCountryRequired { get; set; }

		/// <summary>
		/// InitializeFields sets this to the address requirement alone, whereas
		/// IsStateOrProvinceRequired also needs a country.
		/// </summary>
		public bool IsRequisiteOrProvinceRequired { get; set; }

		public bool IsStateOrProvinceRequired { get; set; }

		public bool IsZipCodeRequired { get; set; }
		#endregion

		#region form field error texts
		public string FirstNameFormFieldErrorText => TranslationIfEmpty(_firstName);

		public string MiddleNameFormFieldErrorText => TranslationIfEmpty(_middleName);

		public string LastNameFormFieldErrorText => TranslationIfEmpty(_lastName);

		public string PhoneFormFieldErrorText => TranslationIfEmpty(_phone);

		public string HomePhoneFormFieldErrorText => TranslationIfEmpty(_homePhone);

		public string EmailAddressFormFieldErrorText => TranslationIfEmpty(_emailAddress);

		public string AddressLine1FormFieldErrorText => TranslationIfEmpty(_addressLine1);

		public string AddressLine2FormFieldErrorText => TranslationIfEmpty(_addressLine2);

		public string CityFormFieldErrorText => TranslationIfEmpty(_cityName);

		/// <summary>
		/// Country and state are held as objects, so their error texts use the names of the
		/// selected objects.
		/// </summary>
		public string CountryFormFieldErrorText => TranslationIfEmpty(CountryName);

		public string StateOrProvinceFormFieldErrorText => TranslationIfEmpty(StateName);

		public string ZipCodeFormFieldErrorText => TranslationIfEmpty(_zipCode);
		#endregion

		public bool FieldsAreValid => IsFirstNameValid 
			&& IsMiddleNameValid 
			&& IsLastNameValid 
			&& IsPhoneOrEmailAddressValid
            && IsHomePhoneValid 
            && IsAddressValid
            && IsAddressLine1Valid
            && IsAddressLine2Valid;

        public bool IsAddressValid
        {
            get
            {
                if (!GetAddressFieldRequisite())
                {
                    return true;
                }

                if (CityName.IsNullOrWhiteSpace() || !IsCityValid)
                {
                    return false;
                }

                if (AddressLine1.IsNullOrWhiteSpace())
                {
                    return false;
                }

                if (ZipCode.IsNullOrWhiteSpace() || !IsZipCodeValid)
                {
                    return false;
                }

                if (CountryName.IsNullOrWhiteSpace() || StateName.IsNullOrWhiteSpace())
                {
                    return false;
                }

                return true;
            }
        }

        private bool GetAddressFieldRequisite()
        {
            return new List<string> { AddressLine1, CityName, CountryName, StateName, ZipCode }
                .Any(a => !a.IsNullOrWhiteSpace());
        }

		#region Commands

		public ICommand GoBackCommand { get; private set; }

		public ICommand SaveCommand { get; private set; }

		public ICommand DisplayCountriesListCommand { get; private set; }

		public ICommand DisplayStatesOrProvincesListCommand { get; private set; }

		public ICommand HideListCommand { get; private set; }

		public ICommand CurrentSelectionChangedCommand { get; private set; }

		#endregion

		#region Constructor

		public EditPersonalInformationViewModel(IDataContext dataContext, IProfileFacade profileFacade, ILogger logger, IAnalyticsService tracker, ISettingsService settingsService, IParameterService parameterService, IProcessHUDService processHUDService, IMvxNavigationService navigationService) : base(dataContext, logger, tracker, settingsService, parameterService, processHUDService, navigationService)
		{
			// The facade gets this view model's data context but is not kept; all later service
			// calls go through DataContext.
			profileFacade.DataContext = DataContext;
			SetupCommands();
		}

        /// <summary>
        /// The field validators are bound here once; the country, address line and state validate
        /// commands are built on each read instead.
        /// </summary>
        private void SetupCommands()
		{
			GoBackCommand = new MvxCommand(GoBack);
			
			DisplayCountriesListCommand = new MvxCommand(async () => await ShowList(DisplayList.Countries));

			DisplayStatesOrProvincesListCommand = new MvxCommand(async () => await ShowList(DisplayList.States));

			HideListCommand = new MvxCommand(HideList);

            CurrentSelectionChangedCommand = new MvxCommand<ListItemValueViewModel>(SelectAddressValue);

			SaveCommand = new MvxCommand(async () => await SaveChanges());

			ValidatePhoneCommand = new MvxCommand(ValidatePhone);
			ValidateLastNameCommand = new MvxCommand(ValidateLastName);
			ValidateMiddleNameCommand = new MvxCommand(ValidateMiddleName);
			ValidateEmailCommand = new MvxCommand(ValidateEmail);
			ValidateFirstNameCommand = new MvxCommand(ValidateFirstName);
			ValidateHomePhoneCommand = new MvxCommand(ValidateHomePhone);
			ValidateCityNameCommand = new MvxCommand(ValidateCityName);
			ValidateZipCodeCommand = new MvxCommand(ValidateZipCode);
		}

        #endregion

		/// <summary>
		/// Being async void, this cannot be awaited, so the country load and InitializeFields
		/// finish after Prepare returns. The order matters: FillData sets values through the
		/// setters, which run phone and email validation, and InitializeFields then resets every
		/// flag from the filled values.
		/// </summary>
		public override async void Prepare(object parameters)
		{
			// Throws InvalidCastException if anything other than PersonalInformationParameters is
			// passed.
			var viewmodelParams = (PersonalInformationParameters)parameters;

			_personalInfo = viewmodelParams.PersonalInformation;
			_countrySeekingWorkIn = viewmodelParams.CountrySeekingWorkIn;
			_countries = viewmodelParams.Countries;

			FillData(_personalInfo);

			await UpdateCountriesValuesAsync();

			InitializeFields();
		}

		private void GoBack()
		{
			_navigationService.Close(this);
		}
		
		/// <summary>
		/// Extends the base HideList only to refresh pull to refresh, which depends on
		/// IsListVisible.
		/// </summary>
		public override void HideList()
		{
			base.HideList();
			RaisePropertyChanged(() => IsPullToRefreshEnabled);
		}

        /// <summary>
        /// The list is emptied and _displayListType is set before loading. CurrentSelection,
        /// written after the load, then lands in the right remembered selection and marks the item
        /// whose Id matches the current country or state. Any exception goes to
        /// HandleUnhandledServiceException, and the list stays hidden.
        /// </summary>
        private async Task ShowList(DisplayList listOption)
		{
		    try
		    {
		        CurrentDisplayList = new List<ListItemValueViewModel>();
		        _displayListType = listOption;

		        if (_displayListType == DisplayList.Countries)
		        {
		            await UpdateCountriesValuesAsync();
		            CurrentSelection = _currentDisplayList.FirstOrDefault(i => i.Id == _country?.Id);
		        }
		        else if (_displayListType == DisplayList.States)
		        {
		            await UpdateListWithStates();
		            CurrentSelection = _currentDisplayList.FirstOrDefault(i => i.Id == _state?.Id);
		        }

		        IsListVisible = true;
		        RaisePropertyChanged(() => DisplayListTitle);
		        RaisePropertyChanged(() => IsPullToRefreshEnabled);
		    }
		    catch (Exception ex)
		    {
		        await HandleUnhandledServiceException(ex);
		    }
		}

		/// <summary>
		/// The selection is recorded first, then the item's model decides the field: a country
		/// replaces Country, which also clears State, and a state replaces State.
		/// </summary>
		private void SelectAddressValue(ListItemValueViewModel addressValue)
		{
			CurrentSelection = addressValue;

			if (addressValue.Model is ICountry country)
			{
				Country = country;
			}
			else if (addressValue.Model is IState state)
			{
				State = state;
			}
		}

		/// <summary>
		/// Reuses the countries from Prepare when there are any, otherwise fetches them. It then
		/// rebuilds the display list with each country as its item's Model.
		/// </summary>
		private async Task UpdateCountriesValuesAsync()
		{
			await ExecuteInCatchBlockWithErrorHandling(async () =>
			{
				_countries = await GetCountriesAsync(_countries.ToList());

				CurrentDisplayList = _countries
					.Select(c => new ListItemValueViewModel(c.Id, c.Name){ Model = c}).ToList();
			});
		}

		/// <summary>
		/// The spinner is shown even when no fetch is needed. A fetched list keeps only supported
		/// country ids; a response that neither succeeds nor has a value leaves the passed list
		/// unchanged.
		/// </summary>
		private async Task<IEnumerable<ICountry>> GetCountriesAsync(IList<ICountry> countries)
		{
			var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

			if(countries == null || !countries.Any())
			{
				var countryResponse = await DataContext.LookupService.GetCountries();

				if (countryResponse.Succeed || countryResponse.Value != null)
				{
					countries = countryResponse.Value?.Countries?.Where(c => JobSearchConstants.SupportedCountryIds.Contains(c.Id))
						.ToList() ?? new List<ICountry>();
				}
			}

			ProcessHUDService.HideDialog(dialogId);
			
			return countries;
		}

		/// <summary>
		/// When the response has no states, CurrentDisplayList keeps its current content; coming
		/// from ShowList, that is the empty list ShowList just set.
		/// </summary>
		private async Task UpdateListWithStates()
		{
			var dialogId = ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Loading")));

			var stateResponse = await DataContext.LookupService.GetStates(Country?.Id ?? 1);

			if (stateResponse.Value?.States != null)
			{
				CurrentDisplayList = stateResponse.Value.States
					.Select(s => new ListItemValueViewModel(s.Id, s.Name) { Model = s} ).ToList();
			}

			ProcessHUDService.HideDialog(dialogId);
		}

		/// <summary>
		/// Marks only the item whose Id equals the selection; with no selection, the earlier marks
		/// stay.
		/// </summary>
		private void UpdateListSelection()
		{
			if (CurrentSelection == null)
			{
				return;
			}

			foreach (var item in CurrentDisplayList)
			{
				item.Selected = item.Id == CurrentSelection.Id;
			}
		}

		/// <summary>
		/// Assigning through the setters applies the length limits and phone formatting to the
		/// loaded values. Country must be set before State, because the Country setter resets State
		/// to null.
		/// </summary>
		private void FillData(IPersonalInformation personalInformation)
		{
            if (_countrySeekingWorkIn.Id == AddressConstants.CanadaId)
            {
                CountrySpecificHeaderText = GetTranslation("CountrySeekingWorkInCanadaInformationText");
            }
            else
            {
                CountrySpecificHeaderText =
                    GetTranslation("PleaseUseYourNameExactlyAsItAppearsOnYourSocialSecurityCard");
            }

            FirstName = personalInformation.FirstName;
			MiddleName = personalInformation.MiddleName;
			LastName = personalInformation.LastName;
			Phone = personalInformation.CellPhone;
			HomePhone = personalInformation.HomePhone;
			EmailAddress = personalInformation.Email;
			AddressLine1 = personalInformation.AddressLine1;
			AddressLine2 = personalInformation.AddressLine2;
			CityName = personalInformation.CityName;


			if (personalInformation.CountryCode.HasValue)
			{
				// A saved country missing from the list is rebuilt from its code and name so that
				// the saved value still shows. With no saved country, the seeking-work country is
				// preselected when it is in the list; otherwise Country stays null.
				var country = _countries?.FirstOrDefault(c => c.Id == personalInformation.CountryCode.Value);
				Country = country ?? new Country
				{
					Id = personalInformation.CountryCode.Value,
					Name = personalInformation.CountryName
				};
			}
            else
            {
                Country = _countries?.FirstOrDefault(c => c.Id == _countrySeekingWorkIn.Id);
            }

            // The state is built from the saved code and name, without a lookup.
            if (personalInformation.StateCode.HasValue)
			{
				State = new State
				{
					Id = personalInformation.StateCode.Value,
					Name = personalInformation.StateName
				};
			}

			ZipCode = personalInformation.PostalCode;

            CountrySeekingWorkIn = _countrySeekingWorkIn;
        }

		/// <summary>
		/// Nothing is sent unless ValidateFields passes. First and last name are trimmed without
		/// null checks because validation has required them to be non-blank.
		/// </summary>
		private async Task SaveChanges()
		{
			if (!ValidateFields())
			{
				return;
			}

			string dialogId = null;
			try
			{
				var paramPersonalInfo = new PersonalInformationParams() { Id = _personalInfo.Id };

				paramPersonalInfo.FirstName = FirstName.Trim();
				paramPersonalInfo.MiddleName = MiddleName?.Trim();
				paramPersonalInfo.LastName = LastName.Trim();
				paramPersonalInfo.CellPhone = Phone?.Trim();
				paramPersonalInfo.HomePhone = HomePhone?.Trim();
				paramPersonalInfo.Email = EmailAddress?.Trim();
				
				paramPersonalInfo.AddressLine1 = AddressLine1?.Trim();
				paramPersonalInfo.AddressLine2 = AddressLine2?.Trim();
				paramPersonalInfo.CityName = CityName?.Trim();
				paramPersonalInfo.CountryCode = Country?.Id;
				paramPersonalInfo.CountryName = Country?.Name?.Trim();
				paramPersonalInfo.StateCode = State?.Id;
				paramPersonalInfo.StateName = State?.Name?.Trim();

				paramPersonalInfo.PostalCode = ZipCode?.Trim();

				dialogId =
					ProcessHUDService.ShowDialog(new SpinnerDialogParameters(GetTranslation("Saving")));

				// An exception from the save skips HideDialog and goes to the catch block, which
				// hides the spinner and handles the error.
				var response = await DataContext.ProfileService.SavePersonalInformation(paramPersonalInfo);

				ProcessHUDService.HideDialog(dialogId);

				// A cached response counts as saved, so the screen closes after the confirmation
				// dialog just as on success. Otherwise an error dialog is built from the response
				// error and the screen stays open.
				if (response.Succeed || response.Type == ResponseType.Cached)
				{
					await ProcessHUDService.ShowDialogAsync(new AsyncOkDialogParameters(GetTranslation("Saved")));
					GoBack();
				}
				else
				{
					var instabugErrorData =
						InstabugErrorHelper.CreateInstabugErrorData(GetScreenName(), response.Error);

					var errorDialogParamsBuilder = new AsyncErrorDialogParametersBuilder()
						.AddError(response.Error)
						.AddInstabugErrorData(instabugErrorData);

					await ProcessHUDService.ShowDialogAsync(errorDialogParamsBuilder.Build());
				}
			}
			catch (Exception ex)
			{
				// dialogId is still null if the failure happens before the spinner is shown.
				ProcessHUDService.HideDialog(dialogId);
				await HandleUnhandledServiceException(ex);
			}
		}

        internal bool ValidateFields()
        {
			ValidateFirstName();
			ValidateLastName();
			ValidateHomePhone();
			ValidateEmail();
			ValidatePhone();
            ValidateCityName();
			ValidateZipCode();
            ValidateCountry();
            ValidateAddressLine1();
			ValidateStateOrProvince();

			return FieldsAreValid;
        }

        /// <summary>
        /// Selects which data backs the shared picker and which remembered selection
        /// CurrentSelection uses.
        /// </summary>
        private enum DisplayList
		{
			Countries,
			States
		}

	}
}
