/*
 * Handles the user's answer to the terms of service: agreeing records the running app version as
 * the accepted one, saves it and moves to the vehicle scan page, while cancelling closes the app.
 */
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;
using System;

namespace Torlalor.Mobile.ViewModel
{
    public class TermsOfServiceViewModel : TorlalorViewModel
    {
        private readonly IApplicationService app;
        private readonly IUserPreferences prefs;
        private RelayCommand agreeCommand;
        private RelayCommand cancelCommand;

        public TermsOfServiceViewModel(IApplicationService app, IUserPreferences prefs)
        {
            this.app = app;
            this.prefs = prefs;
            Title = Strings.TermsOfService;
        }

        public RelayCommand AgreeCommand { get { return agreeCommand ?? (agreeCommand = new RelayCommand(OnAgree)); } }
        public RelayCommand CancelCommand { get { return cancelCommand ?? (cancelCommand = new RelayCommand(OnCancel)); } }

        private void OnAgree()
        {
            // Saved before navigating, so the acceptance is stored even when the scan page is
            // already current and navigation is skipped.
            prefs.TermsOfServiceAcceptedVersion = app.Version;
            prefs.Save();

            if (NavigationService.CurrentPageKey == "ScanVehiclePageKey")
                return;

            NavigationService.NavigateTo("ScanVehiclePageKey");
        }

        private void OnCancel()
        {
            app.Close();
        }
    }
}
