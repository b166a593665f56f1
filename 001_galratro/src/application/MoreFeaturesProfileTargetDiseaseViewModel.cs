/*
 * Collects edits to the current user's profile in a local dictionary and sends them with
 * setProfile. Purpose and target disease read back the current user's stored values until they are
 * set here. a1c, sys and dia are copied in from the current user's profile on each read.
 * addRelation goes straight to the core.
 */
using System;
using System.Collections.Generic;
using galratro.domain;

namespace galratro.application
{
    public class MoreFeaturesProfileTargetDiseaseViewModel : ViewModelBase
    {
        public MoreFeaturesProfileTargetDiseaseViewModel(AppCore core) : base(core) { profile = new Dictionary<string, object>(); }

        public const string PROFILE_PURPOSE = "purpose";
        public const string PROFILE_TARGETDISEASE = "targetdisease";
        public const string PROFILE_A1C = "a1c";
        public const string PROFILE_SYS = "sys";
        public const string PROFILE_DIA = "dia";
        private IDictionary<string, object> profile;

        public string stringValue(string key) { return stringValue(key, null); }
        public string stringValue(string key, string value)
        {
            // A non-null value is stored, except that the localized NOT_MEASURED text is stored as
            // an empty string; a null value only reads.
            if (value != null) { profile[key] = value == ApplicationCore.lang("NOT_MEASURED") ? string.Empty : value; }
            if (!profile.ContainsKey(key)) { return string.Empty; }

            return profile[key].ToString();
        }
        public double doubleValue(string key)
        {
            if (!profile.ContainsKey(key)) { return 0.0; }

            var value = 0.0;
            // A missing key and text that does not parse as a double both give 0.0.
            if (!double.TryParse(profile[key].ToString(), out value)) { return 0.0; }

            return value;
        }
        public double doubleValue(string key, double value)
        {
            profile[key] = value;
            // Stores the double, then reads it back through ToString and TryParse.
            return doubleValue(key);
        }

        public void setProfile(AppResultHandler handler)
        {
            ApplicationCore.setProfile(profile, handler);
        }

        public UserTargetdisease Targetdisease
        {
            get
            {
                if (!profile.ContainsKey(PROFILE_TARGETDISEASE)) { return ApplicationCore.CurrentUser.targetdisease; }

                return (UserTargetdisease)Enum.Parse(typeof(UserTargetdisease), profile[PROFILE_TARGETDISEASE].ToString());
            }
            // Stored as the enum's integer text, which Enum.Parse in the getter accepts.
            set { profile[PROFILE_TARGETDISEASE] = ((int)value).ToString(); }
        }

        public UserPurpose Purpose
        {
            get
            {
                if (!profile.ContainsKey(PROFILE_PURPOSE)) { return ApplicationCore.CurrentUser.purpose; }
                return (UserPurpose)Enum.Parse(typeof(UserPurpose), profile[PROFILE_PURPOSE].ToString());
            }
            set { profile[PROFILE_PURPOSE] = ((int)value).ToString(); }
        }

        public string a1c
        {
            // Each read first writes the current user's stored a1c into the pending profile, so a
            // non-null stored value replaces any earlier edit under this key.
            get { stringValue(PROFILE_A1C, ApplicationCore.CurrentUser.Profile[PROFILE_A1C]); return stringValue(PROFILE_A1C); }
        }
        public string sys
        {
            get { stringValue(PROFILE_SYS, ApplicationCore.CurrentUser.Profile[PROFILE_SYS]); return stringValue(PROFILE_SYS); }
        }
        public string dia
        {
            get { stringValue(PROFILE_DIA, ApplicationCore.CurrentUser.Profile[PROFILE_DIA]); return stringValue(PROFILE_DIA); }
        }

        public void addRelation(string trackCode, string relation, AppResultHandler handler)
        {
            ApplicationCore.addRelation(trackCode, relation, handler);
        }
    }
}
