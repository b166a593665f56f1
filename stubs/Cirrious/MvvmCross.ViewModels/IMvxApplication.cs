// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.IMvxApplication.
namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void Initialize();
    }
}
