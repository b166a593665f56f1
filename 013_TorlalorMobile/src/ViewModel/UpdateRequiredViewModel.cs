/*
 * Backs the app-update-required page with two commands; the update-later command returns to the
 * splash page unless it is already current.
 */
using Torlalor.Mobile.Model;
using GalaSoft.MvvmLight.Command;
namespace Torlalor.Mobile.ViewModel
{
    public class UpdateRequiredViewModel : TorlalorViewModel
    {
        private RelayCommand updateAppCommand;
        private RelayCommand updateLaterCommand;

        public UpdateRequiredViewModel()
        {
            Title = Strings.AppUpdateRequired;
        }

        public RelayCommand UpdateAppCommand { get { return updateAppCommand ?? (updateAppCommand = new RelayCommand(OnUpdateAppCommand)); } }
        public RelayCommand UpdateLaterCommand { get { return updateLaterCommand ?? (updateLaterCommand = new RelayCommand(OnUpdateAppLaterCommand)); } }

        private void OnUpdateAppLaterCommand()
        {
            // The guard keeps a repeated tap from navigating to the splash page a second time.
            if (NavigationService.CurrentPageKey == "SplashPageKey")
                return;

            NavigationService.NavigateTo("SplashPageKey");
        }

        private void OnUpdateAppCommand()
        {
        }
    }
}
