// Stand-in for MvvmCross.Presenters.IMvxViewPresenter (MvvmCross 6.x): shows and closes the views of view models.
using System;
using System.Threading.Tasks;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.Presenters
{
    public interface IMvxViewPresenter
    {
        Task<bool> Show(MvxViewModelRequest request);

        Task<bool> ChangePresentation(MvxPresentationHint hint);

        Task<bool> Close(IMvxViewModel viewModel);

        void AddPresentationHintHandler<THint>(Func<THint, Task<bool>> action) where THint : MvxPresentationHint;
    }
}
