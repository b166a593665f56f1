/*
 * Shows an about screen whose three buttons each open WebViewActivity with a localized page title
 * in the "title" extra and a URL from MoreFeaturesAboutGalraTroViewModel in the "url" extra. The
 * back button only finishes the activity. OnCreate must set core and model before InitUI, because
 * the click handlers read both when they run. OnDestroy disposes the four buttons and clears their
 * fields before the base teardown.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using galratro.application;
using galratro.domain;


namespace galratro.droid
{
    [Activity(Label = "AboutGalraTroActivity")]
    public class AboutGalraTroActivity : ActivityBase
    {
        ImageButton btnBack;

        Button btnSystemNotify;
        Button btnAboutUs;
        Button btnVersion;

        AppCore core;
        MoreFeaturesAboutGalraTroViewModel model;

        #region Override Method
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            core = ApplicationCore.instance;
            // The model is built from the shared application core. The handlers read
            // AnnouncementURL, AboutUsURL and VersionURL when a button is clicked, not when the
            // buttons are wired.
            model = new MoreFeaturesAboutGalraTroViewModel(core);

            InitUI();
        }
        #endregion



        private void InitUI()
        {
            this.SetContentView(Resource.Layout.acitvity_aoutgalratro);

            btnBack = FindViewById<ImageButton>(Resource.Id.btnBack);
            btnBack.Click += (sender, e) => {
                this.Finish();
            };

            btnSystemNotify = FindViewById<Button>(Resource.Id.btnSystemNotify);
            btnSystemNotify.Click += (sender, e) => {

                // All three handlers use the same two extra keys, so renaming a key means changing
                // it in each handler.
                var intent = new Intent(this, typeof(WebViewActivity));
                intent.PutExtra("title", core.lang("ANNOUNCEMENT"));
                intent.PutExtra("url", model.AnnouncementURL);
                this.StartActivity(intent);
            };

            btnAboutUs = FindViewById<Button>(Resource.Id.btnAboutUs);
            btnAboutUs.Click += (sender, e) => {

                var intent = new Intent(this, typeof(WebViewActivity));
                intent.PutExtra("title", core.lang("ABOUT_US"));
                intent.PutExtra("url", model.AboutUsURL);
                this.StartActivity(intent);

            };

            btnVersion = FindViewById<Button>(Resource.Id.btnVersion);
            btnVersion.Click += (sender, e) => {

                var intent = new Intent(this, typeof(WebViewActivity));
                intent.PutExtra("title", core.lang("VERSION_INSTRUCTION"));
                intent.PutExtra("url", model.VersionURL);
                this.StartActivity(intent);
            };
        }

        protected override void OnDestroy()
        {
            // Each button field was set by InitUI during OnCreate, so all four are expected to be
            // non-null here. They are released before base.OnDestroy runs.
            btnBack.Dispose();
            btnBack = null;
            btnSystemNotify.Dispose();
            btnSystemNotify = null;
            btnAboutUs.Dispose();
            btnAboutUs = null;
            btnVersion.Dispose();
            btnVersion = null;

            base.OnDestroy();
        }
    }
}
