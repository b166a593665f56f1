/*
 * Reads the current user's profile fields for display and sends profile edits to the application
 * core. Each setter clears a private profile dictionary, puts in only the field being changed and
 * passes that dictionary to setProfile. stringValue and doubleValue both write to and read from
 * the same dictionary. Phone input is checked against two formats, and dates are shown with years
 * counted from 1911.
 */
using System;
using galratro.application;
using System.Collections.Generic;
using galratro.domain;
using System.Text.RegularExpressions;

namespace galratro.application
{
	public class MoreFeaturesProfileViewModel : ViewModelBase
	{

		public const String PROFILE_NICKNAME="nickname";
		public const String PROFILE_AVATAR="avatardata";
		public const String PROFILE_PHONE="phone";
		public const String PROFILE_BIRTHDAY="birthday";
		public const String PROFILE_GENDER="gender";

		public string Account
		{
			get{
				return ApplicationCore.CurrentUser.Account;
			}
		}

		public string Hid
		{
			get{
				return ApplicationCore.CurrentUser.Hid;
			}
		}

		public string Avatar
		{
			get{
				return ApplicationCore.CurrentUser.AvatarURL;
			}
		}

		public string NickName
		{
			get
			{
				return ApplicationCore.CurrentUser.Profile[PROFILE_NICKNAME];
			}
		}

		public string Phone
		{
			get{
				return ApplicationCore.CurrentUser.Profile[MoreFeaturesProfileViewModel.PROFILE_PHONE];
			}
		}

		public UserPurpose Purpose
		{
			get{
				return ApplicationCore.CurrentUser.purpose;
			}
		}

		public UserTargetdisease TargetDisease
		{
			get{
				return ApplicationCore.CurrentUser.targetdisease;
			}
		}

		public UserGender Gender
		{
			get{
				return ApplicationCore.CurrentUser.Gender;
			}
		}

		public string Birthday
		{
			get{
				return ApplicationCore.CurrentUser.Profile[MoreFeaturesProfileViewModel.PROFILE_BIRTHDAY];
			}
		}

		public string a1c
		{
			get{
				return ApplicationCore.CurrentUser.Profile["a1c"];
			}
		}

		public string PhoneErrorMessage
		{
			get;private set;
		}

		public string PageName
		{
			get
			{
				return "個人資料";
			}
		}

		public MoreFeaturesProfileViewModel (AppCore core) : base(core)
		{
			// Builds a format string with three placeholders for year, month and day between
			// localized words, used by getTWDate.
			dateFormat = core.lang ("TW_YEAR") + "{0}" + core.lang ("YEAR") + "{1}" + core.lang ("MONTH") + "{2}" + core.lang ("DAY");
			PhoneErrorMessage = String.Empty;
			profile = new Dictionary<String, Object> ();
		}

		private IDictionary<String, Object> profile;

		private String dateFormat;

		public String stringValue(String key)
		{
			return this.stringValue (key, null);
		}

		public String stringValue(String key, String value)
		{
			// A non-null value is stored first. The stored value, or "" if the key is absent, is
			// then returned.
			if (value != null)
			{
				profile [key] = value;
			}

			if (!profile.ContainsKey (key))
			{
				return String.Empty;
			}

			return profile [key].ToString ();
		}

		public double doubleValue(String key)
		{
			if (!profile.ContainsKey (key))
			{
				return 0.0;
			}

			double value = 0.0;
			// Returns 0.0 when the key is missing or its value does not parse as a double.
			if (!double.TryParse (profile [key].ToString (), out value))
			{
				return 0.0;
			}
			return value;
		}

		public double doubleValue(String key, double value)
		{
			profile [key] = value;
			return doubleValue (key);
		}

		public void bitmapValue(String key, Object value)
		{
			if(value != null){
				profile [key] = value;
			}	
	
		}

		public void setAvatar(String avatar, AppResultHandler handler)
		{
			ApplicationCore.setAvatar (avatar, handler);
		}

		public void setNickname(String nickname, AppResultHandler handler)
		{
			// Clearing the dictionary first means only the nickname is sent to setProfile.
			profile.Clear ();
			stringValue (MoreFeaturesProfileViewModel.PROFILE_NICKNAME, nickname);
			ApplicationCore.setProfile (profile, handler);
		}

		public void setGender(int gender, AppResultHandler handler)
		{
			profile.Clear ();
			// The gender is stored as a double in the dictionary.
			doubleValue (PROFILE_GENDER, gender);
			ApplicationCore.setProfile (profile, handler);
		}

		public void setPhone(String phone, AppResultHandler handler)
		{
			profile.Clear ();
			stringValue (PROFILE_PHONE, phone);
			ApplicationCore.setProfile (profile, handler);
		}

		public void setBirthday(DateTime birthday, AppResultHandler handler)
		{
			profile.Clear ();
			// For example, 6 May 2015 is sent as "2015-05-06".
			stringValue (PROFILE_BIRTHDAY, birthday.ToString ("yyyy-MM-dd"));
			ApplicationCore.setProfile (profile, handler);
		}

		public void save(String nickname, bool hasPhone, String phone, AppResultHandler handler)
		{
			profile.Clear ();
			stringValue (PROFILE_NICKNAME, nickname);
			// The phone is sent only when hasPhone is true.
			if (hasPhone)
			{
				stringValue (PROFILE_PHONE, phone);
			}
			ApplicationCore.setProfile (profile, handler);
		}

		public bool checkPhoneFormat(String phone)
		{
			if(string.IsNullOrEmpty(phone)){
				PhoneErrorMessage = ApplicationCore.lang ("ERR_EMPTY_PHONENUMBER");
				return false;
			}
			// Accepts "09" followed by eight digits, such as "0912345678", or exactly six letters
			// or digits, such as "ab12CD".
			if (!Regex.IsMatch (phone, "^(09)([0-9]{8})$") && !Regex.IsMatch(phone, "^[0-9a-zA-Z]{6}$")) {
				PhoneErrorMessage = ApplicationCore.lang ("ERR_MORE_FEATURE_PHONENUMBER_FORMAT");
				return false;
			}
			PhoneErrorMessage = string.Empty;
			return true;
		}

		//20150506
		public String getTWDate(String date){
			// An empty date fills all three places with "-".
			if (string.IsNullOrEmpty (date)) {
				return string.Format (dateFormat, "-", "-", "-");
			}

			DateTime fullDate = Convert.ToDateTime (date);

			// For example, 2015-05-06 gives year 104, month 5 and day 6.
			int year = fullDate.Year-1911;
			int month = fullDate.Month;
			int day = fullDate.Day;
			return string.Format (dateFormat, year, month, day);
		}
	}
}
