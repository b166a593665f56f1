/*
 * Backs the features page with a tool-support web address and a command that opens the
 * terms-of-service page.
 */
using GalaSoft.MvvmLight.Command;

namespace Torlalor.Mobile.ViewModel
{
    public class FeaturesViewModel : TorlalorViewModel
    {
        private RelayCommand termsOfServiceCommand;

        public FeaturesViewModel()
        {
            Title = Strings.Features;
        }

        public string ToolSupportWebsiteAddress { get{return "http://toolsupport.example"; } }
        public RelayCommand ShowTermsOfServiceCommand { get { return termsOfServiceCommand ?? (termsOfServiceCommand = new RelayCommand(OnShowTermsOfService)); } }

        /// <summary>
        /// Returns without navigating when the terms page is already current, so repeated taps do
        /// not push it twice.
        /// </summary>
        private void OnShowTermsOfService()
        {
            if (NavigationService.CurrentPageKey == "TermsOfServicePageKey")
                return;

            NavigationService.NavigateTo("TermsOfServicePageKey");
        }
    }
}
