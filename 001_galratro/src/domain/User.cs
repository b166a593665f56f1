/*
 * Wraps one person's profile, a string-to-string dictionary, and exposes typed properties over it.
 * Text goes through str and numbers through dbl, which format and parse with the current culture.
 * Coded fields such as gender, target disease and purpose are decoded from digit strings.
 * fromUserData and toUserData move a User to and from its stored row, and fromDictionary builds
 * one from raw profile fields, while Token and Overview live outside the dictionary.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using galratro.application;

namespace galratro.domain
{
	public class User
	{
        
		public User ()
		{
		}
		public const string USER_PROFILE_NICKNAME = "nickname";
		public const string USER_PROFILE_RELATION_NAME = "name";
		public const string USER_PROFILE_RELATION_RELATIVES = "relation";
		public const string USER_PROFILE_RELATION_PHONE = "phone";
		public const string USER_PROFILE_CUSTOM_SUGAR = "custom_sugar";
		public const string USER_PROFILE_CUSTOM_STEP_GOAL = "step_goal";
		public const string USER_PROFILE_BMI = "bmi";
		public const string USER_PROFILE_STEP_COUNTER_SOURCE = "step_counter_source";

        /// <summary>
        /// Copies the entries into a new dictionary, so later changes to src don't reach the user.
        /// A "hid" entry becomes the user's Hid, and Token stays null.
        /// </summary>
        public static User fromDictionary(IDictionary<string, string> src)
        {
            var user = new User();
            user.Profile = new Dictionary<string, string>();
            foreach (var item in src)
            {
                user.Profile.Add(item.Key, item.Value);
            }
            return user;
        }

        /// <summary>
        /// Profile must be assigned before Hid, because Hid writes into the profile dictionary.
        /// When the row's hid is not null, it overwrites any hid found in the JSON.
        /// </summary>
        public static User fromUserData(UserData data)
		{
			return new User () { 
                Profile = JsonConvert.DeserializeObject<IDictionary<string,string>>(data.jsonProfile),
                Hid = data.hid,
                Token = data.token
			};
		}

		/// <summary>
		/// The hid is read back from the profile, so it is empty text when the profile has none,
		/// and the JSON profile carries that same hid again.
		/// </summary>
		public static UserData toUserData(User user)
		{
			return new UserData () {
				hid = user.Hid,
                token = user.Token,
                jsonProfile = JsonConvert.SerializeObject(user.Profile)
			};
		}

        public string Token {
			get;
			set;
		}

		/// <summary>
		/// Local id of the user: the hid, under which its cached readings are kept.
		/// </summary>
		[JsonIgnore]
		public string Guid {
			get {
				return Hid;
			}
		}

		/// <summary>
		/// True for the account signed in on this device (it holds a token); its readings live
		/// in the account's own tables. Related users come without a token.
		/// </summary>
		[JsonIgnore]
		public bool IsNative {
			get {
				return !string.IsNullOrEmpty (Token);
			}
		}
		///////////Property
		public string Account {
			get {
				return str ("account", null);
			}
			set {
				str ("account", value);
			}
		}

		[JsonProperty (PropertyName="hid")]
		public string Hid {
			get {
				return str ("hid", null);
			}
			set {
				str ("hid", value);
			}
		}
		public string AvatarURL {
			get {
				return str ("avatarurl", null);
			}
			set {
				str ("avatarurl", value);
			}
		}

		public string AvatarData {
			get {
				return str ("avatardata", null);
			}
			set {
				str ("avatardata", value);
			}
		}

		/// <summary>
		/// Parses the birthday text with DateTime.TryParse. A missing birthday makes str return
		/// empty text, the parse fails, and Age is 0; unparseable text also gives 0.
		/// </summary>
		public int Age {
			get
            {
                var birthday = str("birthday", null);
                DateTime birth;
                if (DateTime.TryParse(birthday, out birth))
                {
                    return calculateAge(birth);
                }
				return 0;
			}
		}

        [JsonProperty(PropertyName = "org_id")]
        public string OrgId
        {
            get
            {
                return str("org_id", null);
            }
            set
            {
                str("org_id", value);
            }
        }

		/// <summary>
		/// Counts whole years. Born 2000-12-31 and checked on 2020-01-01, this gives 19.
		/// </summary>
		public static int calculateAge(DateTime date)
		{
			var today = DateTime.Today;
			var age = today.Year - date.Year;
			if (date.Date > today.AddYears(-age))
			{
				age--;
			}
			return age;
		}
		/// <summary>
		/// Builds a fresh object on every read from custom_sugar_ac and custom_sugar_pc, with NaN
		/// where a value is absent. Editing the returned object changes nothing until it is
		/// assigned back, and Condition is never stored.
		/// </summary>
		public BloodSugarBaseline CustomBloodSugarBaseline {
			get {
                return new BloodSugarBaseline() { 
                    ac_base_line = dbl("custom_sugar_ac"),
                    pc_base_line = dbl("custom_sugar_pc")
                };
			}
            set
            {
                dbl("custom_sugar_ac", value.ac_base_line);
                dbl("custom_sugar_pc", value.pc_base_line);
            }
		}
        
        /// <summary>
        /// Stored under step_goal, it reads NaN until a goal has been set.
        /// </summary>
        public double StepBaseline
        {
            get
            {
                return dbl(USER_PROFILE_CUSTOM_STEP_GOAL);
            }
            set
            {
                dbl(USER_PROFILE_CUSTOM_STEP_GOAL, value);
            }
        }

        #region OrgUser Property
        [JsonProperty(PropertyName = "sort")]
        public string Sort
        {
            get
            {
                return str("sort", null);
            }
            set
            {
                str("sort", value);
            }
        } 
        #endregion

        /// <summary>
        /// Profile starts null on a new User, and only dbl creates it on demand, so set Profile
        /// before using the other accessors.
        /// </summary>
        public IDictionary<string, string> Profile {
			get;
			set;
		}

		/// <summary>
		/// Returns NaN both for a missing key and for text that doesn't parse as a number, so
		/// callers test with double.IsNaN.
		/// </summary>
		protected double dbl(string key){
			if (Profile == null) {
				Profile = new Dictionary<string, string> ();
			}
            if (!Profile.ContainsKey(key))
            {
                return double.NaN;
            }
            double res;
            if (!double.TryParse(Profile[key], out res))
            {
                return double.NaN;
            }
            return res;
        }
		/// <summary>
		/// Writes the number as text in the current culture and returns it parsed back, so storing
		/// 72.5 saves "72.5" and returns 72.5.
		/// </summary>
		protected double dbl(string key, double newvalue){
			if (Profile == null) {
				Profile = new Dictionary<string, string> ();
			}
			Profile [key] = Convert.ToString (newvalue);
            if (!Profile.ContainsKey(key))
            {
                return double.NaN;
            }
            double res;
            if (!double.TryParse(Profile[key], out res))
            {
                return double.NaN;
            }
            return res;
        }

	
		public HealthOverview Overview {
			get;
			set;
		}

		public event EventHandler OverviewUpdated;

		/// <summary>
		/// Raises OverviewUpdated with this user as the sender, and does nothing when there are no
		/// subscribers.
		/// </summary>
		public void notifyOverviewUpdated(){
            
            if (OverviewUpdated != null) {
				OverviewUpdated (this, EventArgs.Empty);
			}
		}

		//user info

		public bool hasTargetdisease(){
            // True once targetdisease decodes to a known value.
            return targetdisease != UserTargetdisease.Unknown;
        }

		public bool hasPurpose(){
            return purpose != UserPurpose.Unknown;
        }

        /// <summary>
        /// "0" reads as female and "1" as male; a missing key or any other text reads as Unknown.
        /// </summary>
        public UserGender Gender{
			get{
                if (!Profile.ContainsKey("gender"))
                {
                    return UserGender.Unknown;
                }
                switch (Profile["gender"].ToString()) { 
                    case "0": return UserGender.Female;
                    case "1": return UserGender.Male;
                    default: return UserGender.Unknown;
                }
			}
        }

        /// <summary>
        /// "1" to "3" map to blood pressure, blood sugar and BMI, and anything else is Unknown.
        /// </summary>
        public UserTargetdisease targetdisease{
            get {
                if (!Profile.ContainsKey("targetdisease"))
                {
                    return UserTargetdisease.Unknown;
                }
                switch (Profile["targetdisease"].ToString())
                {
                    case "1": return UserTargetdisease.BloodPressure;
                    case "2": return UserTargetdisease.BloodSugar;
                    case "3": return UserTargetdisease.BMI;
                    default: return UserTargetdisease.Unknown;
                }
			}
        }

        public UserPurpose purpose{
            get {
                if (!Profile.ContainsKey("purpose"))
                {
                    return UserPurpose.Unknown;
                }
                // Stored codes are the enum's numbers (as SetProfileViewModel writes them), "0" for
                // self to "5" for sports. Any other text reads as Unknown.
                switch (Profile["purpose"].ToString())
                {
                    case "0": return UserPurpose.Self;
                    case "1": return UserPurpose.Family;
                    case "2": return UserPurpose.Hybird;
                    case "3": return UserPurpose.WEIGHT;
                    case "4": return UserPurpose.WeHealth;
                    case "5": return UserPurpose.sports;
                    default: return UserPurpose.Unknown;
                }
			}
        }



		/// <summary>
		/// Missing or non-numeric text gives 0, because int.TryParse leaves 0 on failure, and that
		/// 0 is cast to DeviceIdentifier like any other number. The setter stores the enum's
		/// integer as text, so a member with value 2 is stored as "2".
		/// </summary>
		public DeviceIdentifier StepCounterSource {
			get{
                var source = 0;
				if (Profile.Keys.Contains (USER_PROFILE_STEP_COUNTER_SOURCE)) {
					int.TryParse (Profile [USER_PROFILE_STEP_COUNTER_SOURCE], out source);
				} 
                return (DeviceIdentifier)source;
			}
			set {
				stringValue (USER_PROFILE_STEP_COUNTER_SOURCE, ((int)value).ToString ());
			}
		}

		/// <summary>
		/// Takes the other user's dictionary by reference, so both users share it and later edits
		/// made through either one show in both.
		/// </summary>
		public void sync(User user){
			Profile = user.Profile;
		}
		public string stringValue(string key) {
			return str (key, null);
		}
		/// <summary>
		/// Writes only when value is not null, then returns the stored text.
		/// </summary>
		public string stringValue(string key, string value) {
			return str (key, value);
		}

		public double doubleValue(string key) {
			return dbl (key);
		}
		public double doubleValue(string key, double value) {
			return dbl (key, value);
		}

		private object val(string key, object newvalue){
			if (newvalue != null) {
				Profile [key] = Convert.ToString (newvalue);
			}
			if (Profile.ContainsKey (key)) {
				return Profile [key];
			}
			return null;
		}

		/// <summary>
		/// A null newvalue means read only, so no entry can be cleared through this path; a missing
		/// key gives empty text rather than null.
		/// </summary>
		private string str(string key, string newvalue){
			if (newvalue != null) {
				Profile [key] = newvalue;
			}
			if (Profile.ContainsKey (key)) {
				return Convert.ToString (Profile [key]);
			}
			return string.Empty;
		}
	}
}
