// Stand-in for android.webkit.WebChromeClient: the page's browser-chrome callbacks (alert()).
namespace Android.Webkit
{
    public class WebChromeClient : Java.Lang.Object
    {
        /// <summary>Default: not handled (the browser would show its own alert box).</summary>
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
    }
}
