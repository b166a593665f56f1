// Stand-in for MvvmCross.Platforms.Android.Presenters.IMvxAndroidViewPresenter (MvvmCross 6.x).
using MvvmCross.Presenters;

namespace MvvmCross.Platforms.Android.Presenters
{
    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }
}
