// Stand-in for android.preference.PreferenceManager (the default preferences file of the app).
using Android.Content;

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) =>
            context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
