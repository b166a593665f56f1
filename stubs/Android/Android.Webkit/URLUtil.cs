// Stand-in for android.webkit.URLUtil.
namespace Android.Webkit
{
    public static class URLUtil
    {
        /// <summary>
        /// Accepts any absolute URI here; Android accepts only its known schemes, such as http,
        /// https and file.
        /// </summary>
        public static bool IsValidUrl(string url) => System.Uri.TryCreate(url, System.UriKind.Absolute, out var u) && u.Scheme.Length > 0;
    }
}
