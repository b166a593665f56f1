// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxClosePresentationHint: asks the presenter to close a view model's view.
namespace Cirrious.MvvmCross.ViewModels
{
    public class MvxClosePresentationHint : MvxPresentationHint
    {
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        public IMvxViewModel ViewModelToClose { get; private set; }
    }
}
