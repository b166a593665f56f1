/*
 * Modal web page fragment that attaches a plain WebViewClient to its bindable web view and turns
 * on JavaScript.
 */
using Android.Webkit;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.ViewModels;
using Express.Droid.Presenters;
using Android.App;
using Express.Droid.Views.Profile.About;
using Android.Content.PM;

namespace Express.Droid.Views
{
    [Register("express.droid.views.WebPageView")]
    [ExpressTabBarMvxModal(false)]
    public class WebPageView : BaseFragment<WebViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_about_web_view;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            var webView = view.FindViewById<BindableWebView>(Resource.Id.webView);
            // With a client set, links the page follows load inside this web view rather than
            // being handed to another app.
            webView.SetWebViewClient(new WebViewClient());
            webView.Settings.JavaScriptEnabled = true;
            return view;
        }
    }
}
