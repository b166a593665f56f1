using Android.Content;
using CommonServiceLocator;
using GalaSoft.MvvmLight.Views;

namespace Torlalor.Mobile.Droid
{
    /// <summary>
    /// Reads the parameter a screen was navigated to with, once.
    /// </summary>
    internal static class Extras
    {
        public static T GetAndRemoveParameter<T>(this Intent intent)
        {
            var navigationService = (AppCompatNavigationService)ServiceLocator.Current.GetInstance<INavigationService>();
            return navigationService.GetAndRemoveParameter<T>(intent);
        }
    }
}
