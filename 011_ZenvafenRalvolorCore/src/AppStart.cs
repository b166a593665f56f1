using Zenvafen.Ralvolor.Core.Localization;
using Zenvafen.Ralvolor.Core.ViewModels;
using Cirrious.MvvmCross.ViewModels;

namespace Zenvafen.Ralvolor.Core
{
    /// <summary>
    /// First screen: the terms of use on the first launch, else the device connection screen
    /// (without the start-up Bluetooth check).
    /// </summary>
    public class AppStart : MvxNavigatingObject, IMvxAppStart
    {
        public void Start(object hint = null)
        {
            if (Localizer.GetFirstLoader())
                ShowViewModel<TermOfUserViewModel>(new { srcName = "LAUNCH" });
            else
                ShowViewModel<ConnectionViewModel>(new { iStartApp = true });
        }
    }
}
