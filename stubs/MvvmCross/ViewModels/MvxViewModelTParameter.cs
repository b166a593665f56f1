// Stand-in for MvvmCross.ViewModels.MvxViewModel<TParameter> (MvvmCross 6.x).
namespace MvvmCross.ViewModels
{
    /// <summary>
    /// View model prepared with a parameter.
    /// </summary>
    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }
}
