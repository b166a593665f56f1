// Stand-in for MvvmCross.Views.IMvxViewDispatcher (MvvmCross 6.x): hands navigation requests to the presenter on
// the UI thread.
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxViewDispatcher : IMvxMainThreadAsyncDispatcher, IMvxMainThreadDispatcher
    {
        Task<bool> ShowViewModel(MvxViewModelRequest request);

        Task<bool> ChangePresentation(MvxPresentationHint hint);
    }
}
