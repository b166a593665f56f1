/*
 * Lets a view model await a typed result from a destination view model that it shows. Results are
 * stored per view model under a code. It also checks whether shown views have finished, cancels a
 * pending wait, and drops all stored results.
 */
using System.Threading.Tasks;
using Express.ViewModels;

namespace Express.Services.Support
{
    public interface IViewModelResultNavigationService
    {
        Task<TResult> WaitForShowViewModelResult<TResult, TDestinationViewModel>(BaseViewModel viewModel)
            where TDestinationViewModel : BaseViewModel;

        void StoreResultForShowViewModel<TResult>(BaseViewModel viewModel, string code, TResult result);
        
        bool CheckForFinishingShowViewModel(BaseViewModel viewModel);

        void CheckForFinishingShowSweepstakeViewModel();

        Task TryCancelTask(BaseViewModel baseViewModel);

        void RemoveAllResults();
    }
}
