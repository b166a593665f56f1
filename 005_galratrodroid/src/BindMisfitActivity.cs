/*
 * Shows a Misfit description label and a WebView that loads ApplicationCore.MisfitURL directly.
 * Unlike the other bind screens, it reacts to navigation before pages load, through
 * ShouldOverrideUrlLoading. When a requested path contains "misfit.php", the code query value goes
 * to the callback. That callback binds through BindSportDeviceViewModel, then finishes on success
 * or shows the error. The client must be built before initUI attaches it.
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
    [Activity(Label = "BindMisfitActivity")]
    public class BindMisfitActivity : ActivityBase
    {
        public const string STR_DEVICE_TITLE = "DEVICE_TITLE";
        
        BindSportDeviceViewModel model;

        MisfitWebViewClient misfitClient;

        TextView lblMisfit;
        WebView webMisfit;

        protected override void OnCreate (Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);

            SetContentView(Resource.Layout.BindMisfit);

            model = new BindSportDeviceViewModel(ApplicationCore.instance, DeviceIdentifier.MISFIT);
            registViewModel (model);

            // Must exist before initUI, which hands this client to SetWebViewClient.
            misfitClient = new MisfitWebViewClient(code => {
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
            // The caller supplies the title through the DEVICE_TITLE extra. The action bar's own
            // title is hidden to avoid showing it twice.
            toolBar.FindViewById<TextView>(Resource.Id.toolBarBaseTitle).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);

            SetSupportActionBar(toolBar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        void initUI() {

            lblMisfit = FindViewById<TextView>(Resource.Id.bindMisfitText);
            lblMisfit.Text = ApplicationCore.instance.lang("MISFIT_STEP_COUNTER_DESCRIPTION");

            webMisfit = FindViewById<WebView>(Resource.Id.bindMisfitWebView);
            webMisfit.Settings.JavaScriptEnabled = true;

            webMisfit.SetWebViewClient(misfitClient);
            // The start page comes from the application core, not from the view model.
            webMisfit.LoadUrl(ApplicationCore.instance.MisfitURL);

        }

        protected override void OnDestroy() {
            base.OnDestroy();

            releaseUI();

        }

        void releaseUI() {

            lblMisfit.Dispose(); lblMisfit = null;
            webMisfit.Dispose(); webMisfit = null;

        }

        private class MisfitWebViewClient : WebViewClient {

            Action<string> bindDeivce;
            public MisfitWebViewClient(Action<string> bindDeivce) {
                this.bindDeivce = bindDeivce;
            }

            /// <summary>
            /// Every navigation passes through here before the WebView loads it.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                var uri = Android.Net.Uri.Parse(url);

                // A path containing "misfit.php" is treated as the redirect. For example,
                // .../misfit.php?code=abc binds "abc". A missing code passes null.
                if (uri.Path.Contains("misfit.php")) {
                    var code = uri.GetQueryParameter("code");

                    if (bindDeivce != null) {
                        bindDeivce.Invoke(code);

                        // Returning false lets the WebView go on loading the redirect page itself
                        // while the bind runs.
                        return false;
                    }
                }
				
                // Any other URL is loaded into the same view, and true tells the WebView that the
                // host handled it. A misfit.php URL also ends up here when no callback is set.
                view.LoadUrl(url);
                return true;
            }

        }
    }
}
