// Stand-in for android.preference.TwoStatePreference (CheckBox/Switch): a boolean kept in the default shared preferences under Key.
using Android.Content;

namespace Android.Preferences
{
    public class TwoStatePreference : Preference
    {
        public TwoStatePreference(Context context) : base(context) { }

        /// <summary>
        /// Only a fallback when reading; Android writes the default to the preferences when the
        /// preference is attached.
        /// </summary>
        internal bool DefaultValue { get; set; }

        public bool Checked
        {
            get => PreferenceManager.GetDefaultSharedPreferences(Context).GetBoolean(Key, DefaultValue);
            set { PreferenceManager.GetDefaultSharedPreferences(Context).Edit().PutBoolean(Key, value).Apply(); UpdateRow(); }
        }

        internal override string RowText => base.RowText + (Checked ? " [x]" : " [ ]");

        internal override void OnClick()
        {
            bool newValue = !Checked;
            if (CallChangeListener(newValue)) Checked = newValue;
        }
    }
}
