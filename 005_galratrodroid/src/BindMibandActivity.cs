/*
 * Shows a Mi Band description label and a WebView that loads a confirmation page whose address
 * comes from BindSportDeviceViewModel. The nested WebViewClient inspects each finished page and
 * fires its callback when the encoded path contains "xiaomi-access". The activity then asks the
 * view model to bind the device with the constant "mi", and finishes on success or shows the error
 * on failure. The client is created in OnCreate before initUI attaches it, so the order of those
 * two steps matters.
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
    [Activity(Label = "BindMibandActivity")]
    public class BindMibandActivity : ActivityBase
    {
        public const string STR_DEVICE_TITLE = "DEVICE_TITLE";

        BindSportDeviceViewModel model;

        MiBandWebViewClient miBandClient;

        TextView lblMiBand;
        WebView webMiBand;

        protected override void OnCreate (Bundle savedInstanceState) {
            base.OnCreate (savedInstanceState);

            SetContentView(Resource.Layout.BindMiband);

            model = new BindSportDeviceViewModel(ApplicationCore.instance, DeviceIdentifier.MIBAND);
            registViewModel (model);

            // Created ahead of initUI, because initUI passes this field to SetWebViewClient.
            miBandClient = new MiBandWebViewClient(code => {
                model.bind("mi", new AppResultHandler() {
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
            // The title text is read from the DEVICE_TITLE extra. The action bar's default title
            // is turned off so that only the custom TextView shows.
            toolBar.FindViewById<TextView>(Resource.Id.toolBarBaseTitle).Text = Intent.GetStringExtra(STR_DEVICE_TITLE);

            SetSupportActionBar(toolBar);
            SupportActionBar.SetDisplayShowTitleEnabled(false);
        }

        void initUI() {

            lblMiBand = FindViewById<TextView>(Resource.Id.bindMibandText);
            lblMiBand.Text = ApplicationCore.instance.lang("MIBAND_STEP_COUNTER_DESCRIPTION");

            webMiBand = FindViewById<WebView>(Resource.Id.bindMibandWebView);
            webMiBand.Settings.JavaScriptEnabled = true;

            webMiBand.SetWebViewClient(miBandClient);
            // A failure to get the confirmation address is shown through the Fail handler, and the
            // WebView still loads the returned value.
            webMiBand.LoadUrl(model.getXiaomiConfirmUrl(new AppResultHandler() {
                Fail = ex => {
                    showMessage(string.Empty, ex.Message);
                }
            }));

        }

        protected override void OnDestroy() {
            base.OnDestroy();

            releaseUI();

        }

        void releaseUI() {

            lblMiBand.Dispose(); lblMiBand = null;
            // Runs during OnDestroy. It disposes the label and WebView wrappers and clears their
            // fields.
            webMiBand.Dispose(); webMiBand = null;

        }

        private class MiBandWebViewClient : WebViewClient {

            const string XIAOMI_ACCESS = "xiaomi-access";
            const string USER_ID = "userId";
            const string BLANK = "about:blank";

            Action<string> bindDeivce;
            public MiBandWebViewClient(Action<string> bindDeivce) {
                this.bindDeivce = bindDeivce;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Blank pages are ignored before any parsing.
                if (url.Contains(BLANK)) {
                    return;
                }

                var uri = Android.Net.Uri.Parse(url);

                // The match is a substring test on the encoded path, so any page whose path
                // contains "xiaomi-access" triggers the callback. The userId query value, or null
                // if it is absent, is what gets passed to the callback.
                if (uri.EncodedPath.Contains(XIAOMI_ACCESS)) {
                    var code = uri.GetQueryParameter(USER_ID);

                    bindDeivce?.Invoke(code);
                }
            }

        }
    }
}
