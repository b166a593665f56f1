/*
 * Collects profile answers in one dictionary keyed by the PROFILE_ constants and sends the whole
 * dictionary to AppCore in setProfile. Strings, doubles and enums share that store, so a key
 * written by one accessor can be read by another; enums are kept as integer text. It also derives
 * age, BMI and its band, and a date string whose year is counted from 1911.
 */
using galratro.domain;
using System;
using System.Collections.Generic;

namespace galratro.application
{
	public class SetProfileViewModel:ViewModelBase
	{
		
		public const string PROFILE_NICKNAME = "nickname";
		public const string PROFILE_AVATAR = "avatar";
		public const string PROFILE_PHONE = "phone";
		public const string PROFILE_BIRTHDAY = "birthday";
		public const string PROFILE_GENDER = "gender";
		public const string PROFILE_HEIGHT = "height";
		public const string PROFILE_WEIGHT = "weight";
		public const string PROFILE_PURPOSE = "purpose";
		public const string PROFILE_TARGETDISEASE = "targetdisease";
		public const string PROFILE_A1C = "a1c";
		public const string PROFILE_SYS= "sys";
		public const string PROFILE_DIA = "dia";
		public const string PROFILE_EQUITMENT = "equitment";
		public const string PROFILE_FINISH = "finish";
		public const string PROFILE_SETTING_STEPS = "profileSteps";
		public const string PROFILE_TRACKING = "tracking";
		public const string PROFILE_IS_INIT = "proifileIsInit";

		public bool IsInit { get; set; }

		/// <summary>
		/// Shared by every accessor and sent whole by setProfile; each value is a string or a boxed
		/// double, depending on which setter wrote it.
		/// </summary>
		IDictionary<string, object> profile;

		public SetProfileViewModel (AppCore core):base(core)
		{
			profile = new Dictionary<string,object> ();
		}

		public string stringValue(string key)
		{
			return this.stringValue (key, null);
		}

		public string stringValue(string key,string value)
		{


			// A null value makes this a pure read; any other value, even an empty one, is stored
			// first, and a missing key then reads as an empty string.
			if (value != null) {
				profile [key] = value;
			}

			if (!profile.ContainsKey (key)) {
				return string.Empty;
			}

			return profile[key].ToString ();
		}

		public double doubleValue(string key)
		{
			if (!profile.ContainsKey (key)) {
				return 0;
			}

			double tmp = 0;

			// Unparseable text such as "abc" reads as 0, the same as a missing key; parsing uses
			// the current culture.
			if (!double.TryParse (profile [key].ToString (), out tmp)) {
				return 0;
			}

			return tmp;

		}

		public double doubleValue(string key,double value)
		{
			profile [key] = value;

			return this.doubleValue (key);
		}

		public void setProfile(AppResultHandler handler)
		{
			ApplicationCore.setProfile (profile, handler);
		}

		public void addRelation(string trackCode,string relation,AppResultHandler handler)
		{
			ApplicationCore.addRelation (trackCode, relation, handler);
		}

		public int getAge(DateTime birthDay)
		{
            // Full years only, as User.calculateAge counts them: born in December 2000, in March
            // 2024 this returns 23.
            return User.calculateAge(birthDay);
		}

		public double getBMI(double weight)
		{
            // Height is stored in centimetres: 170 gives 1.7 m, and a weight of 65 then gives 65 /
            // 2.89 ≈ 22.5. With no height stored, this is 0 and double division gives Infinity, or
            // NaN when weight is 0.
            double height = this.doubleValue(PROFILE_HEIGHT) / 100;

            return weight / Math.Pow(height, 2);
		}

        public string getBMILevel(double BMI)
        {
            // Lower bounds are inclusive: 24.0 falls in the 24 band and 22.5 in the 18.5 band. NaN
            // fails every test and lands in the last branch, while Infinity takes the first.
            if (BMI >= 35)
            {
                return "重度肥胖";
            }
			else if (BMI >= 30)
			{
                return "中度肥胖";
			}
			else if (BMI >= 27)
			{
                return "輕度肥胖";
			}
			else if (BMI >= 24)
			{
                return "過重";
			}
			else if (BMI >= 18.5)
			{
                return "正常";
			}
			else
			{
                return "過輕";
			}
        }



		public IDictionary<string, string> FamilyTitle 
		{
			get
			{
				return ApplicationCore.FamilyTitleList;
			}
		}

		public UserGender Gender
		{
			get {
                if (!this.profile.ContainsKey(PROFILE_GENDER))
                {
                    return UserGender.Unknown;
                }

                // Enum.Parse accepts the stored integer text, so "1" maps to the member with value
                // 1; text that is neither a number nor a member name throws.
                return (UserGender)Enum.Parse(typeof(UserGender), this.profile[PROFILE_GENDER].ToString());
			}

			set {
                // Stored as integer text, not as the member name; the getter parses it back.
                this.profile[PROFILE_GENDER] = ((int)value).ToString();
			}
		}

		public UserTargetdisease Targetdisease
		{
			get {
                if (!this.profile.ContainsKey(PROFILE_TARGETDISEASE))
                {
                    return UserTargetdisease.Unknown;
                }

                 return (UserTargetdisease)Enum.Parse(typeof(UserTargetdisease), this.profile[PROFILE_TARGETDISEASE].ToString());
			}

			set {
                this.profile[PROFILE_TARGETDISEASE] = ((int)value).ToString();
			}
		}

		public UserPurpose Purpose
		{
			get {
				if (!this.profile.ContainsKey(PROFILE_PURPOSE))
				{
					return UserPurpose.Unknown;
				}

				return (UserPurpose)Enum.Parse(typeof(UserPurpose), this.profile[PROFILE_PURPOSE].ToString());
			}

			set {
				this.profile[PROFILE_PURPOSE] = ((int)value).ToString();
			}
		}

		public string getTWDate(string date)
		{
			string tmp = ApplicationCore.lang("TW_YEAR") + "{0}" + ApplicationCore.lang("YEAR") + "{1}" + ApplicationCore.lang("MONTH")  + "{2}" + ApplicationCore.lang("DAY");

            if (string.IsNullOrEmpty(date))
            {
                // A null or empty date fills all three slots with "-".
                return string.Format(tmp, "-", "-", "-");
            }

			// Parsed with Convert.ToDateTime under the current culture. The year is offset by
			// 1911, so 2024-03-05 fills the template with 113, 3 and 5.
			DateTime d = Convert.ToDateTime(date);
			int TWyear = d.Year - 1911;
			int month = d.Month;
			int day = d.Day;
            return string.Format(tmp, TWyear, month, day);
		}

      



	}
}
