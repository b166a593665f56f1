// Stand-in for MvvmCross.Navigation.IMvxNavigationCache (MvvmCross 6.x): values passed along a navigation (none are kept here).
namespace MvvmCross.Navigation
{
    public interface IMvxNavigationCache
    {
    }
}
