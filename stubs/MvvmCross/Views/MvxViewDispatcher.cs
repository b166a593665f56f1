// Stand-in for the MvvmCross 6.x view dispatcher: passes each request to the registered IMvxViewPresenter; main-thread
// actions run inline. The Android host's dispatcher (MvxAndroidViewDispatcher, stubs/MvvmCross.Droid) posts them to its UI thread.
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public class MvxViewDispatcher : MvxMainThreadAsyncDispatcher, IMvxViewDispatcher
    {
        private readonly IMvxViewPresenter _presenter;

        public MvxViewDispatcher(IMvxViewPresenter presenter)
        {
            _presenter = presenter;
        }

        public Task<bool> ShowViewModel(MvxViewModelRequest request)
        {
            return _presenter.Show(request);
        }

        public Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            return _presenter.ChangePresentation(hint);
        }
    }
}
