// Stand-in for Xamarin's string ↔ ICharSequence helpers (Android.Runtime.StringExtensions/CharSequence).
namespace Java.Lang
{
    public static class StringExtensions
    {
        public static ICharSequence ToJavaString(this string s) => s == null ? null : new String(s);
    }
}
