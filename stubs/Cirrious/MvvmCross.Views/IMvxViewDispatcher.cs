// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Views.IMvxViewDispatcher: hands navigation requests to the platform.
using Cirrious.MvvmCross.ViewModels;

namespace Cirrious.MvvmCross.Views
{
    public interface IMvxViewDispatcher
    {
        bool ShowViewModel(MvxViewModelRequest request);
        bool ChangePresentation(MvxPresentationHint hint);
    }
}
