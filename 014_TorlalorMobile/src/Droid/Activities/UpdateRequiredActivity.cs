/*
 * Decides at launch whether the app is still usable by counting the days left until a fixed expiry
 * day in the current year. When enough time remains, it forwards straight to the intro or vehicle
 * scan screen without showing anything. Otherwise it shows an update prompt: an expired app can
 * only open the store link, while one that is about to expire may also continue. The NoHistory
 * attribute keeps this screen out of the back stack once the user moves on.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using Torlalor.Mobile.Droid.Model;
using Torlalor.Mobile.Model;
using Torlalor.Mobile.ViewModel;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid.Activities
{
    [Activity(NoHistory = true, ClearTaskOnLaunch = true, ScreenOrientation = ScreenOrientation.Portrait)]
    class UpdateRequiredActivity : TorlalorActivity
    {
        public override bool AllowBackNavigation()
        {
            return false;
        }

        public override TorlalorViewModel BaseViewModel
        {
            get { return ViewModel; }
        }

        private UpdateRequiredViewModel ViewModel
        {
            get { return App.ViewModelLocator.UpdateRequiredViewModel; }
        }

        #region Controls
        private TorlalorButton BtnUpdateNow
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.btnUpdateNow); }
        }

        private TorlalorButton BtnUpdateLater
        {
            get { return FindViewById<TorlalorButton>(Resource.Id.btnUpdateLater); }
        }

        private TextView lblMessage
        {
            get { return FindViewById<TextView>(Resource.Id.txtUpdateRequired); }
        }
        #endregion

        /// <summary>
        /// Counts whole days from today to the expiry day, both at midnight. For example, 0 or
        /// fewer days gives Expired, 11 days gives AboutToExpire, and 21 days gives Valid.
        /// </summary>
        private static ApplicationExpiryState GetApplicationExpiryState()
        {
            DateTime expireIosAppDate = new DateTime(DateTime.Now.Year, 7, 1);
            DateTime today = DateTime.Now.Date;

            TimeSpan timpSpan = expireIosAppDate.Date.Subtract(today);

            if (timpSpan.Days <= 0)
                return ApplicationExpiryState.Expired;

            if (timpSpan.Days <= 15)
                return ApplicationExpiryState.AboutToExpire;

            return ApplicationExpiryState.Valid;
        }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ApplicationExpiryState aes = GetApplicationExpiryState();
            DateTime expireIosAppDate = new DateTime(DateTime.Now.Year, 7, 1);
            // Formats the expiry date as the month name and year followed by the day number, and
            // this string is inserted into the update message.
            string expireDate = $"{expireIosAppDate.ToString("MMMM yyyy")} {expireIosAppDate.Day}";

            // A valid app forwards straight on and returns before SetContentView, so the control
            // properties below are never touched in that case.
            if (aes == ApplicationExpiryState.Valid)
            {
                LaunchIntroOrScanVehicleActivity();
                return;
            }

            SetContentView(Resource.Layout.update_required);

            BtnUpdateNow.Text = ViewModel.Title;
            // Hiding the later button on an expired app leaves updating as the only action on this
            // screen.
            BtnUpdateLater.Visibility = aes == ApplicationExpiryState.Expired ? ViewStates.Gone : ViewStates.Visible;
            lblMessage.Text = aes == ApplicationExpiryState.Expired
                ? this.Resources.GetString(Resource.String.updaterequired_ExpiredAppMessage)
                : string.Format(this.Resources.GetString(Resource.String.updaterequired_UpdateMessage), expireDate);

            BtnUpdateLater.Click += ButtonUpdateLater_Click;
            BtnUpdateNow.Click += ButtonUpdateNow_Click;
        }

        private void ButtonUpdateLater_Click(object sender, System.EventArgs e)
        {
            LaunchIntroOrScanVehicleActivity();
        }

        /// <summary>
        /// Compares the version returned by the refresh callback with the one stored in default
        /// shared preferences. If the stored value is missing or different, IntroActivity is
        /// started; only a matching version goes straight to ScanVehicleActivity.
        /// </summary>
        private void LaunchIntroOrScanVehicleActivity()
        {
            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(AppCompatActivityBase.CurrentActivity.ApplicationContext);
            string version = DroidCallbacks.Singleton.CallRefreshRequiredCallback();
            string prefVersion = prefs.GetString(AppCompatActivityBase.CurrentActivity.GetString(Resource.String.droid_patching_key_pref_caching_is_required_version), null);

            if (string.IsNullOrEmpty(prefVersion) || prefVersion != version)
            {
                StartActivity(new Intent(Android.App.Application.Context, typeof(IntroActivity)));
                return;
            }

            StartActivity(new Intent(Android.App.Application.Context, typeof(ScanVehicleActivity)));
        }

        private void ButtonUpdateNow_Click(object sender, System.EventArgs e)
        {
            Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(this.Resources.GetString(Resource.String.common_PlayStorLinkAndroid)));

            // StartActivity would throw ActivityNotFoundException if nothing could handle the view
            // intent, so the store link is opened only when an activity resolves it. Otherwise the
            // tap does nothing.
            if (browserIntent.ResolveActivity(this.PackageManager) != null)
                this.StartActivity(browserIntent);
        }
    }
}
