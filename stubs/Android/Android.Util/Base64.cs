// Stand-in for android.util.Base64 (System.Convert underneath; URL-safe and no-padding forms honoured).
namespace Android.Util
{
    public static class Base64
    {
        public static byte[] Decode(string str, Base64Flags flags)
        {
            var s = str.Trim().Replace("\n", "").Replace("\r", "");
            if ((flags & Base64Flags.UrlSafe) != 0) s = s.Replace('-', '+').Replace('_', '/');
            while (s.Length % 4 != 0) s += "=";
            return System.Convert.FromBase64String(s);
        }
    }
}
