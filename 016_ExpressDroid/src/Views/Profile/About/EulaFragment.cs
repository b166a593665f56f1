/*
 * Hosts the About screens for the EULA, version information, licences and privacy. EulaFragment
 * picks its layout from the view model's EulaViewType and installs an ExpressWebViewClient, which
 * turns links that point back into the app into ViewModel.Navigate and sends other links out of
 * the WebView. The remaining fragments only bind their view models to layouts inside the tab bar.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Express.Droid.Fragments;
using Express.Droid.Presenters;
using Express.ViewModels;
using Express.ViewModels.Profile.About;

namespace Express.Droid.Views.Profile.About
{
    [Register("express.droid.views.EulaFragment")]
    [ExpressTabBarMvxModal(presentFullscreen: false)]
    public class EulaFragment : BaseFragment<EulaViewModel>
    {
        /// <summary>
        /// Depends on ViewModel, so it can be read only once the view model is attached; the help
        /// variant uses the generic bindable WebView layout.
        /// </summary>
        protected override int FragmentId => ViewModel.EulaViewType == Express.ViewModels.Profile.About.EulaViewType.EulaViewHelp
            ? Resource.Layout.fragment_bindable_webview
            : Resource.Layout.fragment_eula;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            // Both layouts chosen above must contain a BindableWebView with this id.
            var eulaWebView = view.FindViewById<Views.BindableWebView>(Resource.Id.eulaWebView);
            var clientWithNavigation = new ExpressWebViewClient(ViewModel.Navigate);
            eulaWebView.SetWebViewClient(clientWithNavigation);

            return view;
        }
    }

    public class ExpressWebViewClient : Android.Webkit.WebViewClient
    {
        /// <summary>
        /// Stays null when the progress-bar constructor is used, so the ?. calls below then skip
        /// navigation.
        /// </summary>
        readonly MvvmCross.Commands.MvxCommand _navigate;
        public ExpressWebViewClient(MvvmCross.Commands.MvxCommand command) => _navigate = command;

        /// <summary>
        /// The welcome screen passes no progress bar; links run no command.
        /// </summary>
        public ExpressWebViewClient(Android.Widget.ProgressBar progressBar)
        {
        }

        [Obsolete("This method is Deprecated")]
        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, string url)
        {
            // Any URL containing expressapp runs the navigate command, and everything else opens
            // outside the app. Both branches return true, so through this overload the WebView
            // does not load the link itself.
            if (url.Contains("expressapp"))
            {
                _navigate?.Execute();
                return true;
            }

            OpenLink(url);
            return true;
        }

        public override bool ShouldOverrideUrlLoading(Android.Webkit.WebView view, Android.Webkit.IWebResourceRequest request)
        {
            // Only a URL with the app scheme and a host containing expressapp is handled here. An
            // https link falls to the base call, which on Android forwards to the string overload
            // above, so it is opened externally.
            if (request.Url.Scheme.Equals("app") && request.Url.Host.Contains("expressapp"))
            {
                _navigate?.Execute();
                return true;
            }

            return base.ShouldOverrideUrlLoading(view, request);
        }  

        void OpenLink(string link)
        {
            // Started from the current top activity as an ACTION_VIEW on the link's URI, so
            // another app handles it.
            var topActivity = MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Platforms.Android.IMvxAndroidCurrentTopActivity>().Activity;
            var intent = new Intent();
            intent.SetFlags(ActivityFlags.NewTask);
            intent.SetFlags(ActivityFlags.SingleTop);
            intent.SetAction(Intent.ActionView);
            intent.SetType("text/plain");
            intent.SetData(Android.Net.Uri.Parse(link));
            topActivity.StartActivity(intent);
        }
    }

    [Register("express.droid.views.VersionInformationFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class VersionInformationFragment : BaseFragment<ViewModels.Profile.About.VersionInformationViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_version_information;
    }

    [Register("express.droid.views.LicencesFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class LicencesFragment : BaseFragment<LicencesViewModel>
    {
        protected override int FragmentId => Resource.Layout.fragment_licences;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }

    [Register("express.droid.views.PrivacyFragment")]
    [ExpressMvxFragment(typeof(TabBarViewModel))]
    public class PrivacyFragment : BaseFragment<ViewModels.Profile.About.PrivacyViewModel>
    {
        /// <summary>
        /// Shares the bindable WebView layout with the EULA help variant.
        /// </summary>
        protected override int FragmentId => Resource.Layout.fragment_bindable_webview;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }
    }
}
