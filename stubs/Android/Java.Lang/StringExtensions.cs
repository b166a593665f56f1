// Stand-in for Xamarin's string ↔ ICharSequence helpers (Android.Runtime.StringExtensions/CharSequence).
namespace Java.Lang
{
    public static class StringExtensions
    {
    }
}
