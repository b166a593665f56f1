// Stand-in for android.preference.PreferenceFragment: AddPreferencesFromResource reads Resources/xml/<name>.xml
// (Preference, SwitchPreference, CheckBoxPreference; key/title/summary/defaultValue, "@string/..." resolved);
// the view is a list of TextView rows; a tap on a row goes to OnPreferenceTreeClick.
using System.Linq;
using System.Xml.Linq;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Preferences
{
    public class PreferenceFragment : Android.App.Fragment
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";

        public PreferenceScreen PreferenceScreen { get; private set; }

        public void AddPreferencesFromResource(int preferencesResId)
        {
            var asm = ActivityThread.AppAssembly;
            var name = ResourceTable.GetName("Xml", preferencesResId, asm);
            var file = ResourceTable.FindFile("xml", name, asm) ?? throw new Android.Content.Res.Resources.NotFoundException("Xml resource " + name + " not found");
            var screen = PreferenceScreen ?? new PreferenceScreen(Activity);
            foreach (var el in ResourceTable.LoadXml(file).Root.Descendants())
            {
                Preference p;
                switch (el.Name.LocalName)
                {
                    case "SwitchPreference": p = new SwitchPreference(Activity); break;
                    case "CheckBoxPreference": p = new CheckBoxPreference(Activity); break;
                    // A category adds no row and its children show as flat rows; Android shows its
                    // title as a header.
                    case "PreferenceCategory": continue;
                    // Anything else becomes a plain row, a nested PreferenceScreen included, which
                    // Android opens as a sub-screen on tap.
                    default: p = new Preference(Activity); break;
                }
                string A(string n) => ResourceTable.Resolve((string)el.Attribute(XName.Get(n, AndroidNs)), asm);
                p.Key = A("key");
                p.Title = A("title");
                p.Summary = A("summary");
                if (p is TwoStatePreference t && A("defaultValue") != null) t.DefaultValue = bool.Parse(A("defaultValue"));
                screen.Preferences.Add(p);
            }
            PreferenceScreen = screen;
        }

        public Preference FindPreference(string key) => PreferenceScreen?.FindPreference(key);

        public virtual bool OnPreferenceTreeClick(PreferenceScreen preferenceScreen, Preference preference)
        {
            if (preference.Intent != null)
            {
                StartActivity(preference.Intent);
                return true;
            }
            return false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A plain vertical list of rows, with no scrolling, where Android shows a ListView.
            var list = new LinearLayout(Activity) { Orientation = Orientation.Vertical };
            if (PreferenceScreen == null) return list;
            foreach (var p in PreferenceScreen.Preferences)
            {
                var row = new TextView(Activity) { Id = ResourceTable.GetId("Id", p.Key ?? "preference", ActivityThread.AppAssembly) };
                p.Row = row;
                p.UpdateRow();
                var preference = p;
                row.Click += (s, e) =>
                {
                    preference.OnClick();
                    OnPreferenceTreeClick(PreferenceScreen, preference);
                };
                list.AddView(row);
            }
            return list;
        }
    }
}
