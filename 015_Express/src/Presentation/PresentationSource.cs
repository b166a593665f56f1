/*
 * Keeps a mutable global reference to the presented view model and a constant key name.
 */
using Express.ViewModels;

namespace Express.Presentation
{
    public static class PresentationSource
    {
        public static BaseViewModel CurrentPresentedViewModel;
        public static readonly string iOSCurrentPresentedViewModel = "CurrentPresentedViewModel";
    }
}
