// Stand-in for MvvmCross.Views.IMvxView (MvvmCross 6.x): a view with a view model.
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    public interface IMvxView : MvvmCross.Base.IMvxDataConsumer
    {
        IMvxViewModel ViewModel { get; set; }
    }
}
