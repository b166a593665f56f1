/*
 * Backs the datalink adapters page by setting the inherited Title and reporting whether the terms
 * of service were accepted for the running version. Its command opens the terms page through the
 * inherited navigation service and does nothing if that page is already current.
 */
using CommonServiceLocator;
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.ViewModel
{
    public class DatalinkAdaptersViewModel : TorlalorViewModel
    {
        #region Class: Members

        private readonly IUserPreferences prefs;
        private readonly IApplicationService app;
        private RelayCommand termsOfServiceCommand;

        #endregion

        #region Constructor

        public DatalinkAdaptersViewModel(IUserPreferences prefs, IApplicationService app)
        {
            this.prefs = prefs;
            this.app = app;

            Title = Strings.DataLinkAdapters;
        }

        #endregion

        #region Commands

        public RelayCommand ShowTermsOfServiceCommand
        {
            get
            {
                return termsOfServiceCommand ?? (termsOfServiceCommand = new RelayCommand(() => OnShowTermsOfService(), false));
            }
        }
        #endregion

        #region Properties

        public bool TermsOfServiceAccepted
        {
            get
            {
                // True only when a version was saved and it equals app.Version exactly; a null,
                // empty or older stored value counts as not accepted, so each new app version
                // needs acceptance again.
                return !string.IsNullOrEmpty(prefs.TermsOfServiceAcceptedVersion) && prefs.TermsOfServiceAcceptedVersion == app.Version;
            }
        }
        #endregion

        #region Event Handlers
        private void OnShowTermsOfService()
        {
            if (NavigationService.CurrentPageKey == "TermsOfServicePageKey")
                return;

            NavigationService.NavigateTo("TermsOfServicePageKey");
        }
        #endregion
    }
}
