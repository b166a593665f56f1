// Stand-in for MvvmCross.ViewModels.IMvxViewModel<TParameter, TResult> (MvvmCross 6.x).
namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel<in TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }
}
