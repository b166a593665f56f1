/*
 * Shows a Garmin description label and a WebView that loads an authorization page whose address
 * comes from BindSportDeviceViewModel. The nested WebViewClient checks every finished page for an
 * OAuth verifier. When it finds one, it hands the oauth_token value back to the activity. The
 * activity then asks the view model to bind the device, and closes on success or shows the error
 * on failure. The client must exist before initUI runs, because initUI attaches it to the WebView.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Webkit;

using Java.Util;
using Java.Lang;
using Android.Graphics;

using galratro.application;
using galratro.domain;

namespace galratro.droid
{
    [Activity(Label = "BindGarminActivity")]
    public class BindGarminActivity : ActivityBase
    {
        public const string STR_DEVICE_TITLE = "DEVICE_TITLE";

        BindSportDeviceViewModel model;

        GarminWebViewClient garminClient;

        TextView lblGarmin;
        WebView webGarmin;

        protected override void OnCreate (Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);

            SetContentView(Resource.Layout.BindGarmin);

            model = new BindSportDeviceViewModel(ApplicationCore.instance, DeviceIdentifier.GARMIN);
            registViewModel (model);

            // Built before initUI so that SetWebViewClient gets this instance rather than null.
            // The lambda runs from the WebView's page callbacks, so a bind starts once for each
            // finished page that carries a verifier.
            garminClient = new GarminWebViewClient(code => {
                model.bind(code, new AppResultHandler() {
                    Success = result => {
                        Finish();
                    },
                    Fail = ex => {
                        showErrorMessage(ex.Message);
                    }

                });
            });

            initUI();
            initToolbar();
        }

        public override bool OnOptionsItemSelected(IMenuItem item) {
            int ItemId = item.ItemId;
            if (ItemId == Android.Resource.Id.Home) {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        void initToolbar() {
            var toolBar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.baseToolbar);
            // The title comes from the DEVICE_TITLE intent extra set by the caller. The action
            // bar's own title is then hidden, so only this TextView shows it.
            toolBar.FindViewById<TextView>(Resource.Id.toolBarBaseTitle).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);

            SetSupportActionBar(toolBar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        void initUI() {

            lblGarmin = FindViewById<TextView>(Resource.Id.bindGarminText);
            lblGarmin.Text = ApplicationCore.instance.lang("GARMIN_STEP_COUNTER_DESCRIPTION");

            webGarmin = FindViewById<WebView>(Resource.Id.bindGarminWebView);
            webGarmin.Settings.JavaScriptEnabled = true;
            webGarmin.SetWebViewClient(garminClient);

            // If getting the address fails, the Fail handler shows the message. LoadUrl below
            // still runs with the value that was returned.
            var url = model.getGarminOauthConfirmURL(new AppResultHandler() {
                Fail = ex => {
                    showMessage(string.Empty, ex.Message);
                }
            });
            webGarmin.LoadUrl(url);

        }

        protected override void OnDestroy() {
            base.OnDestroy();

            releaseUI();

        }

        void releaseUI() {

            lblGarmin.Dispose(); lblGarmin = null;
            // Called from OnDestroy after base.OnDestroy. Each field is set to null once its
            // wrapper is disposed.
            webGarmin.Dispose(); webGarmin = null;

        }

        private class GarminWebViewClient : WebViewClient {

            const string OAUTH_TOKEN = "oauth_token";
            const string OAUTH_VERIFIER = "oauth_verifier";
            const string BLANK = "about:blank";

            Action<string> bindDeivce;
            public GarminWebViewClient(Action<string> bindDeivce) {
                this.bindDeivce = bindDeivce;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Blank pages are skipped before any URL parsing.
                if (url.Contains(BLANK)) {
                    return;
                }

                var uri = Android.Net.Uri.Parse(url);

                // Only a URL that has oauth_verifier counts as the callback, and its oauth_token
                // is what gets bound. For example, ...?oauth_token=abc&oauth_verifier=xyz binds
                // "abc". If oauth_token is absent, null is passed.
                if (uri.GetQueryParameter(OAUTH_VERIFIER) != null) {
                    var code = uri.GetQueryParameter(OAUTH_TOKEN);

                    bindDeivce?.Invoke(code);
                }
            }

        }
    }

}
