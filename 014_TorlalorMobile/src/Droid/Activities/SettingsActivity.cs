using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using GalaSoft.MvvmLight.Helpers;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// Hosts the settings fragment. The unit switch goes through the view model, whose setter saves
    /// the preferences so that the connected modules switch their units; the chosen adapter is
    /// shown from the view model.
    /// </summary>
    [Activity(Label = "SettingsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class SettingsActivity : TorlalorActivity
    {
        private readonly List<Binding> _bindings = new List<Binding>();
        private SettingsFragment settingsFragment;

        public override TorlalorViewModel BaseViewModel
        {
            get { return ViewModel; }
        }

        private SettingsViewModel ViewModel
        {
            get { return App.ViewModelLocator.SettingsViewModel; }
        }

        #region Controls
        private Preference UnitsPreference
        {
            get { return settingsFragment.FindPreference(GetString(Resource.String.key_userPhone)); }
        }

        private Preference AdapterPreference
        {
            get { return settingsFragment.FindPreference("preference_adapter"); }
        }
        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.settings);
            ToolbarTitle.Text = BaseViewModel.Title;

            settingsFragment = new SettingsFragment();
            FragmentManager.BeginTransaction()
                .Replace(Resource.Id.settings_container, settingsFragment)
                .Commit();
        }

        /// <summary>
        /// The fragment's preferences exist from here on; the view model refreshes the adapter's
        /// description each time the screen appears.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            _bindings.Add(this.SetBinding(() => ViewModel.SelectedDevice, () => AdapterPreference.Summary));
            UnitsPreference.PreferenceChange += UnitsPreference_PreferenceChange;
            ViewModel.ViewWillAppearCommand.Execute(null);
        }

        protected override void OnStop()
        {
            UnitsPreference.PreferenceChange -= UnitsPreference_PreferenceChange;
            _bindings.ForEach(b => b.Detach());
            _bindings.Clear();
            base.OnStop();
        }

        private void UnitsPreference_PreferenceChange(object sender, Preference.PreferenceChangeEventArgs e)
        {
            ViewModel.UseMetricUnits = (bool)e.NewValue;
        }
    }
}
