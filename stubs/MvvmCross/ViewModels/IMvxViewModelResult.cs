// Stand-in for MvvmCross.ViewModels.IMvxViewModelResult<TResult> (MvvmCross 6.x): a view model that returns a result.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }
}
