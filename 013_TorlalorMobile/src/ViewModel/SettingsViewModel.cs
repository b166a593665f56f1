/*
 * Backs the settings page with fixed contact and product details, the saved adapter description
 * and the metric-units preference.
 */
using Torlalor.Mobile.Model;

namespace Torlalor.Mobile.ViewModel
{
    public class SettingsViewModel : TorlalorViewModel
    {
        private readonly IUserPreferences preferences;

        public SettingsViewModel(IUserPreferences preferences)
        {
            this.preferences = preferences;
            Title = Strings.Settings;
        }

        public string ApplicationName { get { return "Torlalor Guidanz\x2122"; } }
        public string CustomerCareEmailAddress { get { return "customercare@support.example"; } }
        public string CustomerCarePhoneNumber { get { return "1800-000-0000"; } }
        public string PurchaseAdapterUrl { get { return "https://store.example"; } }
        public string WebsiteUrl { get { return "https://www.website.example"; } }
        /// <summary>
        /// Read straight from preferences, so it is announced again on each appearance to pick up
        /// an adapter chosen on another page.
        /// </summary>
        public string SelectedDevice { get { return preferences.Rp1210DeviceDescription; } }
        public bool UseMetricUnits
        {
            get { return preferences.UseMetricUnits; }
            set
            {
                // Saves and notifies only on a real change, so rebinding the same value does not
                // rewrite preferences.
                if (preferences.UseMetricUnits != value)
                {
                    preferences.UseMetricUnits = value;
                    preferences.Save();
                    RaisePropertyChanged(()=>UseMetricUnits);
                }
            }
        }

        protected override void OnViewWillAppear()
        {
            base.OnViewWillAppear();
            RaisePropertyChanged(() => SelectedDevice);
        }
    }
}
