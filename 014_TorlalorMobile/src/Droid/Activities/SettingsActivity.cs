using Android.App;
using Android.Content.PM;
using Android.OS;
using Torlalor.Mobile.ViewModel;

namespace Torlalor.Mobile.Droid.Activities
{
    /// <summary>
    /// Hosts the settings fragment.
    /// </summary>
    [Activity(Label = "SettingsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    internal class SettingsActivity : TorlalorActivity
    {
        public override TorlalorViewModel BaseViewModel
        {
            get { return App.ViewModelLocator.SettingsViewModel; }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.settings);
            ToolbarTitle.Text = BaseViewModel.Title;

            FragmentManager.BeginTransaction()
                .Replace(Resource.Id.settings_container, new SettingsFragment())
                .Commit();
        }
    }
}
