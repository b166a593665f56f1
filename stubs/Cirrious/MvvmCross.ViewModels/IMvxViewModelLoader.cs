// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.IMvxViewModelLoader.
namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request);
    }
}
