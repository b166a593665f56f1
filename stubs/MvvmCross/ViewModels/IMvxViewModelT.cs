// Stand-in for MvvmCross.ViewModels.IMvxViewModel<TParameter> (MvvmCross 6.x): a view model that takes a parameter.
namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel<in TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }
}
