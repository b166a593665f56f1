// Stand-in for android.webkit.WebSettings: the page settings a WebView holds.
namespace Android.Webkit
{
    public class WebSettings : Java.Lang.Object
    {
        public int DefaultFontSize { get; set; } = 16;
        public int TextZoom { get; set; } = 100;
        public bool JavaScriptEnabled { get; set; }
        public string DefaultTextEncodingName { get; set; }
    }
}
