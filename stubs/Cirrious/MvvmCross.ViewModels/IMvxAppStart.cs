// Stand-in for MvvmCross v3 Cirrious.MvvmCross.ViewModels.IMvxAppStart: shows the first view model.
namespace Cirrious.MvvmCross.ViewModels
{
    public interface IMvxAppStart
    {
        void Start(object hint = null);
    }
}
