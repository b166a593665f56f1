// Stand-in for the android.util.Base64 flags.
namespace Android.Util
{
    [System.Flags]
    public enum Base64Flags { Default = 0, NoPadding = 1, NoWrap = 2, Crlf = 4, UrlSafe = 8 }
}
