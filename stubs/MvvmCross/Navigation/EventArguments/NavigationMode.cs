// Stand-in for MvvmCross.Navigation.EventArguments.NavigationMode (MvvmCross 6.x).
namespace MvvmCross.Navigation.EventArguments
{
    public enum NavigationMode
    {
        None,
        Show,
        Close
    }
}
