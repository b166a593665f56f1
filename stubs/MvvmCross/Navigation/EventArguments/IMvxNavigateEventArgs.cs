// Stand-in for MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs (MvvmCross 6.x).
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation.EventArguments
{
    public interface IMvxNavigateEventArgs
    {
        IMvxViewModel ViewModel { get; set; }

        NavigationMode Mode { get; set; }
    }
}
