/*
 * Portrait, splash-themed activity, kept out of the back stack by NoHistory, that renders the view
 * model's welcome text as HTML in a web view. Back runs the view model's CloseCommand in place of
 * the default finish.
 */
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.App;
using Express.ViewModels;

namespace Express.Droid.Views
{
    [Android.Runtime.Register("express.droid.views.WelcomeMessageView")]
    [Activity(Label = "WelcomeMessageView", 
        ScreenOrientation = ScreenOrientation.Portrait, 
        NoHistory = true, 
        Theme = "@style/Theme.Splash")]
    public class WelcomeMessageView : BaseActivity<WelcomeMessageViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView (Resource.Layout.view_welcome_message);
            var webView = base.FindViewById<BindableWebView> (Resource.Id.welcomeMessageWebView);
            // The custom client is created without a progress bar.
            var webViewClient = new Profile.About.ExpressWebViewClient (progressBar: null);
            webView.SetWebViewClient (webViewClient);
            webView.Settings.DefaultTextEncodingName = "utf-8";
            // The welcome text is HTML passed inline as UTF-8 text, not as a URL-encoded page.
            webView.LoadDataWithBaseURL(null, ViewModel.WelcomeDescriptionText, "text/html", "utf-8", null);
        }

        public override void OnBackPressed()
        {
            ViewModel.CloseCommand.Execute(null);
        }
    }
}
