/*
 * Keeps the user's settings in Android's default shared preferences. Each getter reads one key
 * with a fallback: null for strings, 0 for the device id and false for metric units. Each setter
 * writes that one key through a new editor and commits it with Apply. Save writes nothing and only
 * raises Saved for listeners, so values are stored when a setter runs, not when Save is called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Preferences;
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// The user's settings, kept in the app's default shared preferences. The unit setting and the
    /// accepted terms version use the keys the settings screen and the update check read.
    /// </summary>
    internal class UserPreferences : IUserPreferences
    {
        private readonly ISharedPreferences preferences;

        public UserPreferences()
        {
            // Application.Context lets the store be built without an activity; the same default
            // preferences file is opened every time.
            preferences = PreferenceManager.GetDefaultSharedPreferences(Application.Context);
        }

        public event EventHandler Saved;

        public string AssetsExtractedVersion
        {
            get { return preferences.GetString("AssetsExtractedVersion", null); }
            // Apply updates the in-memory preferences at once and writes to disk in the
            // background, so a get right after a set already returns the new value.
            set { preferences.Edit().PutString("AssetsExtractedVersion", value).Apply(); }
        }

        public string Rp1210DiscoveryString
        {
            get { return preferences.GetString("Rp1210DiscoveryString", null); }
            set { preferences.Edit().PutString("Rp1210DiscoveryString", value).Apply(); }
        }

        public string Rp1210DeviceDescription
        {
            get { return preferences.GetString("Rp1210DeviceDescription", null); }
            set { preferences.Edit().PutString("Rp1210DeviceDescription", value).Apply(); }
        }

        public short Rp1210DeviceId
        {
            // Shared preferences have no short type. The setter widens the short to an int and the
            // getter narrows it back, so a value written here reads back unchanged; an unset key
            // reads as 0.
            get { return (short)preferences.GetInt("Rp1210DeviceId", 0); }
            set { preferences.Edit().PutInt("Rp1210DeviceId", value).Apply(); }
        }

        public string Rp1210Implementation
        {
            get { return preferences.GetString("Rp1210Implementation", null); }
            set { preferences.Edit().PutString("Rp1210Implementation", value).Apply(); }
        }

        public string TermsOfServiceAcceptedVersion
        {
            get { return preferences.GetString(TermsOfServiceKey, null); }
            set { preferences.Edit().PutString(TermsOfServiceKey, value).Apply(); }
        }

        public bool UseMetricUnits
        {
            get { return preferences.GetBoolean(UnitsKey, false); }
            set { preferences.Edit().PutBoolean(UnitsKey, value).Apply(); }
        }

        private static string TermsOfServiceKey
        {
            get { return Application.Context.GetString(Resource.String.droid_patching_key_pref_caching_is_required_version); }
        }

        private static string UnitsKey
        {
            get { return Application.Context.GetString(Resource.String.key_userPhone); }
        }

        public void Save()
        {
            Saved?.Invoke(this, EventArgs.Empty);
        }
    }
}
