// Stand-in for android.preference.CheckBoxPreference.
using Android.Content;

namespace Android.Preferences
{
    public class CheckBoxPreference : TwoStatePreference
    {
        public CheckBoxPreference(Context context) : base(context) { }
    }
}
