// Stand-in for MvvmCross.Presenters.Hints.MvxClosePresentationHint (MvvmCross 6.x): close the view of a view model.
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters.Hints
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
