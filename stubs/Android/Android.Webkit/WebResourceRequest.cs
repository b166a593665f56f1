// Stand-in machinery: the request object the WebView stand-in hands to its WebViewClient (a main-frame GET).
namespace Android.Webkit
{
    public class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        public WebResourceRequest(Android.Net.Uri url) { Url = url; }
        public Android.Net.Uri Url { get; }
        public bool IsForMainFrame => true;
        public string Method => "GET";
    }
}
