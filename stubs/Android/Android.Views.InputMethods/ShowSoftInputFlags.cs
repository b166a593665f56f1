// Stand-in for the android.view.inputmethod.InputMethodManager show flags.
namespace Android.Views.InputMethods
{
    [System.Flags]
    public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }
}
