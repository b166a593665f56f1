/*
 * A bindable WebView that hands tel: links to a bound command instead of loading them. Setting
 * CallCommand installs a new inner WebViewClient that holds that command.
 */
using Android.Content;
using Android.Util;
using Android.Webkit;
using MvvmCross.Commands;

namespace Express.Droid.Views.CustomControls
{
    public class TelephoneBindingWebView : BindableWebView
    {
        MvxAsyncCommand<string> _callCommand;
        public MvxAsyncCommand<string> CallCommand
        {
            get => _callCommand;
            set
            {
                _callCommand = value;
                // A fresh client replaces the previous one on every assignment; assigning null
                // still installs a client, which then swallows tel: links without running a call.
                SetWebViewClient(new TelephoneWebViewClient(CallCommand));
            }
        }

        public TelephoneBindingWebView(Context context, IAttributeSet attrs) : base(context,attrs)
        {
        }

        class TelephoneWebViewClient : WebViewClient
        {
            public MvxAsyncCommand<string> CallCommand { get; set; }

            public TelephoneWebViewClient(MvxAsyncCommand<string> command)
            {
                CallCommand = command;
            }

            public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
            {
                if (url.StartsWith("tel:"))
                {
                    // Example: "tel:123" passes "123", because Split keeps only the text between
                    // the first and second colon. Returning true stops the WebView from loading
                    // the link.
                    CallCommand?.Execute(url.Split(':')[1]);
                    return true;
                }
                return false;
                
            }
        }
    }
}
