// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.IMvxViewModel.
namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void Start();
    }
}
