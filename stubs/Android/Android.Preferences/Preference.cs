// Stand-in for android.preference.Preference: key, title, summary and an optional intent started on click;
// shown as a TextView row "title: summary" inside its PreferenceFragment; a user's change asks PreferenceChange first.
using Android.Content;

namespace Android.Preferences
{
    public class Preference : Java.Lang.Object
    {
        string title, summary;

        public Preference(Context context) { Context = context; }

        public Context Context { get; }
        public string Key { get; set; }
        public Intent Intent { get; set; }
        internal Android.Widget.TextView Row { get; set; }

        public string Title { get => title; set { title = value; UpdateRow(); } }
        public string Summary { get => summary; set { summary = value; UpdateRow(); } }

        internal virtual string RowText => string.IsNullOrEmpty(summary) ? title : title + ": " + summary;

        internal void UpdateRow()
        {
            if (Row != null) Row.Text = RowText;
        }

        /// <summary>The listener asked before a user's change is kept (OnPreferenceChangeListener); Handled false refuses it.</summary>
        public event System.EventHandler<PreferenceChangeEventArgs> PreferenceChange;

        internal bool CallChangeListener(Java.Lang.Object newValue)
        {
            var handler = PreferenceChange;
            if (handler == null) return true;
            var e = new PreferenceChangeEventArgs(true, newValue);
            handler(this, e);
            return e.Handled;
        }

        public class PreferenceChangeEventArgs : System.EventArgs
        {
            public PreferenceChangeEventArgs(bool handled, Java.Lang.Object newValue) { Handled = handled; NewValue = newValue; }
            public bool Handled { get; set; }
            public Java.Lang.Object NewValue { get; }
        }

        /// <summary>What a click on the row does by default: nothing (the fragment starts Intent if set).</summary>
        internal virtual void OnClick() { }
    }
}
