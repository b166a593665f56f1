// Stand-in for android.view.inputmethod.InputMethodManager: there is no soft keyboard; it reports whether it was asked to show.
namespace Android.Views.InputMethods
{
    public class InputMethodManager : Java.Lang.Object
    {
        public void ToggleSoftInputFromWindow(Android.OS.IBinder windowToken, ShowSoftInputFlags showFlags, HideSoftInputFlags hideFlags) { }

        public bool IsActive => false;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }

    [System.Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [System.Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
}
