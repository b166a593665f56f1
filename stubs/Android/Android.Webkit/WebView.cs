// Stand-in for android.webkit.WebView: no browser engine. It records the pages it loads (Url, LoadedUrls) and the
// javascript: calls made into the page (JavaScriptCalls); Alert(text) is what the page's alert(text) does: the
// message goes to the WebChromeClient (the host's "alert <text>" command calls it).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
    public class WebView : AbsoluteLayout
    {
        readonly List<string> loaded = new List<string>();
        readonly List<string> scripts = new List<string>();
        WebChromeClient chromeClient;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public WebSettings Settings { get; } = new WebSettings();
        /// <summary>The page last loaded (javascript: calls do not change it).</summary>
        public string Url { get; private set; }
        public IReadOnlyList<string> LoadedUrls { get { lock (loaded) return loaded.ToArray(); } }
        /// <summary>The scripts run in the page through LoadUrl("javascript:...") or EvaluateJavascript, in order.</summary>
        public IReadOnlyList<string> JavaScriptCalls { get { lock (scripts) return scripts.ToArray(); } }

        public void SetWebChromeClient(WebChromeClient client) => chromeClient = client;
        WebViewClient viewClient;
        public void SetWebViewClient(WebViewClient client) => viewClient = client;

        /// <summary>The page text given to LoadData (base64 data read as the page's UTF-8 text) or LoadDataWithBaseURL.</summary>
        public string Data { get; private set; }
        public void LoadData(string data, string mimeType, string encoding) => Data = encoding == "base64" ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data)) : data;
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Data = data;

        public void LoadUrl(string url)
        {
            if (url != null && url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                lock (scripts) scripts.Add(url.Substring("javascript:".Length));
                return;
            }
            lock (loaded) loaded.Add(url);
            Url = url;
            viewClient?.OnPageStarted(this, url, null);
            viewClient?.OnPageFinished(this, url);
        }

        /// <summary>Stand-in only: what a link or redirect inside the page does (the client may take it over).</summary>
        public void Navigate(string url)
        {
            if (viewClient != null && viewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest(Android.Net.Uri.Parse(url)))) return;
            LoadUrl(url);
        }

        /// <summary>What the page's alert(message) does: the chrome client gets it; unhandled, it is confirmed at once.</summary>
        public bool Alert(string message)
        {
            var result = new JsResult();
            if (chromeClient != null && chromeClient.OnJsAlert(this, Url, message, result)) return true;
            result.Confirm();
            return false;
        }
    }
}
