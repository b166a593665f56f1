// Stand-in for android.preference.SwitchPreference.
using Android.Content;

namespace Android.Preferences
{
    public class SwitchPreference : TwoStatePreference
    {
        public SwitchPreference(Context context) : base(context) { }
    }
}
