// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.MvxNavigatingObject: ShowViewModel for view models and app starts.
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Views;

namespace Cirrious.MvvmCross.ViewModels
{
    public abstract class MvxNavigatingObject
    {
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            return Mvx.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel), parameterValuesObject));
        }
    }
}
