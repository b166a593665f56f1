// Stand-in for android.text.TextUtils.
namespace Android.Text
{
    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(Java.Lang.ICharSequence str) => str == null || str.Length() == 0;
        public static string Join(string delimiter, System.Collections.IEnumerable tokens)
        {
            var l = new System.Collections.Generic.List<string>();
            // A null token adds nothing here, unlike Android, which writes null.
            foreach (var t in tokens) l.Add(t?.ToString());
            return string.Join(delimiter, l);
        }
    }
}
