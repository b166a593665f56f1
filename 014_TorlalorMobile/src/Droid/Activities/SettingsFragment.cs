/*
 * Shows settings loaded from an XML preference resource. Summaries and link intents are rebuilt on
 * every resume and on every shared-preference change. The change listener is registered on the
 * application's default shared preferences in OnResume and removed in OnPause, so changes made
 * while paused are picked up at the next resume. UpdateSummaries looks each preference up by key
 * and skips any that the resource does not define.
 */
using System;
using System.Linq.Expressions;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Views;
using Android.Widget;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Helpers;
using GalaSoft.MvvmLight.Views;
using Torlalor.Mobile.Model;
using Dorvodor.Rp1210;

namespace Torlalor.Mobile.Droid.Activities
{
    internal class SettingsFragment : PreferenceFragment, ISharedPreferencesOnSharedPreferenceChangeListener
    {
        public ViewModel.SettingsViewModel ViewModel =>
            App.ViewModelLocator.SettingsViewModel;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            AddPreferencesFromResource(Resource.Xml.preferences);
        }

        public override bool OnPreferenceTreeClick(PreferenceScreen preferenceScreen, Preference preference)
        {
            // Adds no behaviour; taps on preferences that carry an intent launch that intent
            // through the base handling.
            return base.OnPreferenceTreeClick(preferenceScreen, preference);
        }

        public override void OnResume()
        {
            // Summaries are refreshed before the listener is registered, so the screen is current
            // when it appears.
            UpdateSummaries();
            PreferenceManager.GetDefaultSharedPreferences(Context.ApplicationContext)
                .RegisterOnSharedPreferenceChangeListener(this);
            base.OnResume();
        }

        public override void OnPause()
        {
            PreferenceManager.GetDefaultSharedPreferences(Context.ApplicationContext)
                .UnregisterOnSharedPreferenceChangeListener(this);
            base.OnPause();
        }

        /// <summary>
        /// The changed key is ignored; any change rebuilds every summary and intent.
        /// </summary>
        public void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key)
        {
            UpdateSummaries();
        }

        private void UpdateSummaries()
        {
            var userPreferences = ServiceLocator.Current.GetInstance<IUserPreferences>();

            var unitTypePreference = FindPreference(GetString(Resource.String.key_userPhone));
            if (unitTypePreference != null)
            {
                // The summary text comes from IUserPreferences.UseMetricUnits rather than from the
                // sharedPreferences argument.
                unitTypePreference.Summary = userPreferences.UseMetricUnits
                    ? GetString(Resource.String.preferences_unitType_metric)
                    : GetString(Resource.String.preferences_unitType_english);
            }

            var purchasePreference = FindPreference("preference_purchase");
            if (purchasePreference != null)
            {
                // Tapping this preference opens the view model's purchase URL in whatever app
                // handles ACTION_VIEW for it.
                purchasePreference.Intent =
                    new Intent(Intent.ActionView, Android.Net.Uri.Parse(ViewModel.PurchaseAdapterUrl));
            }

            var customerCarePreference = FindPreference("preference_customercare");
            if (customerCarePreference != null)
            {
                // SENDTO combined with mailto: data limits handlers to email apps. The recipient
                // is passed as a one-element array, and the subject reads "Support for " followed
                // by the app name resource.
                var supportIntent = new Intent(Intent.ActionSendto);
                supportIntent.PutExtra(Intent.ExtraSubject,
                    string.Format("Support for {0}", GetString(Resource.String.app_name)));
                supportIntent.PutExtra(Intent.ExtraEmail, new[] {ViewModel.CustomerCareEmailAddress});
                supportIntent.SetData(Android.Net.Uri.Parse("mailto:"));
                customerCarePreference.Intent = supportIntent;
            }

            var torlalorPreference = FindPreference("preference_torlalor");
            if (torlalorPreference != null)
            {
                torlalorPreference.Intent =
                    new Intent(Intent.ActionView, Android.Net.Uri.Parse(ViewModel.WebsiteUrl));
            }

            var appInfoPreference = FindPreference("preference_appInfo");
            if (appInfoPreference != null)
            {
                // Shows the version text supplied by AppInfo.DisplayAppInfo after the word
                // "Version".
                appInfoPreference.Summary = $"Version {AppInfo.DisplayAppInfo}";
            }
        }
    }
}
