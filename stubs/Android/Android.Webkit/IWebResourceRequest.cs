// Stand-in for android.webkit.WebResourceRequest (the interface): the request a WebView is about to load.
namespace Android.Webkit
{
    public interface IWebResourceRequest : Android.Runtime.IJavaObject
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
        string Method { get; }
    }
}
