/*
 * Declares closing a modal flow, testing for a secured flow, and resolving the presented
 * BaseViewModel.
 */
using MvvmCross.ViewModels;
using Express.ViewModels;

namespace Express.Interfaces
{
    public interface IPresenterHelper
    {
        void CloseModalFlow();

        bool IsInSecuredFlow();

        BaseViewModel GetCurrentPresentedViewModel(BaseViewModel source, IMvxBundle bundle);
    }
}
