/*
 * Backs the intro page with three commands that navigate to the datalink adapters, features and
 * terms-of-service pages. Each command is created on first read and cached, and each skips
 * navigation when its target page is already the current one.
 */
using GalaSoft.MvvmLight.Command;

namespace Torlalor.Mobile.ViewModel
{
    public class IntroViewModel : TorlalorViewModel
    {
        private RelayCommand showDatalinkAdaptersCommand;
        private RelayCommand showFeaturesCommand;
        private RelayCommand showTermsOfServiceCommand;

        public IntroViewModel()
        {
        }

        /// <summary>
        /// The lambda reads NavigationService when the command runs, not when the command is
        /// created.
        /// </summary>
        public RelayCommand ShowDatalinkAdaptersCommand { get { return showDatalinkAdaptersCommand ?? (showDatalinkAdaptersCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "DatalinkAdaptersPageKey") return; NavigationService.NavigateTo("DatalinkAdaptersPageKey"); })); } }
        public RelayCommand ShowFeaturesCommand { get { return showFeaturesCommand ?? (showFeaturesCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "FeaturesPageKey") return; NavigationService.NavigateTo("FeaturesPageKey"); })); } }
        public RelayCommand ShowTermsOfServiceCommand { get { return showTermsOfServiceCommand ?? (showTermsOfServiceCommand = new RelayCommand(() => { if (NavigationService.CurrentPageKey == "TermsOfServicePageKey") return; NavigationService.NavigateTo("TermsOfServicePageKey"); })); } }
    }
}
