// Stand-in for android.preference.PreferenceScreen: the preferences read from an XML resource, in order.
using System.Collections.Generic;
using Android.Content;

namespace Android.Preferences
{
    public class PreferenceScreen : Preference
    {
        public PreferenceScreen(Context context) : base(context) { }
        public List<Preference> Preferences { get; } = new List<Preference>();
        public Preference FindPreference(string key) => Preferences.Find(p => p.Key == key);
    }
}
