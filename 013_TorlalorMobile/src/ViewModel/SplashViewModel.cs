using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using System;

namespace Torlalor.Mobile.ViewModel
{
    /// <summary>
    /// Provides data for the SplashPage View.
    /// </summary>
    public class SplashViewModel : TorlalorViewModel
    {
        private readonly IApplicationService app;
        private readonly IUserPreferences prefs;
        private RelayCommand launchAppCommand;

        public SplashViewModel(IApplicationService app, IUserPreferences prefs) : base()
        {
            this.app = app;
            this.prefs = prefs;
        }

        /// <summary>
        /// Gets the view model's "Launch App" command.
        /// </summary>
        public RelayCommand LaunchAppCommand
        {
            get
            {
                return launchAppCommand ?? (launchAppCommand = new RelayCommand(
                    OnLaunchApp));
            }
        }

        /// <summary>
        /// Users go to the intro page whenever the stored accepted terms version is empty or
        /// differs from the running app version. Otherwise they go straight to vehicle scanning.
        /// </summary>
        private void OnLaunchApp()
        {
            if (string.IsNullOrEmpty(prefs.TermsOfServiceAcceptedVersion) || prefs.TermsOfServiceAcceptedVersion != app.Version)
            {
                // Show terms of service dialog when the user first launches the app after installing
                // or updating to a new version
                NavigationService.NavigateTo("IntroPageKey");
            }
            else
            {
                NavigationService.NavigateTo("ScanVehiclePageKey");
            }
        }
    }
}
