// Stand-in for MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatSetup<TApplication> (MvvmCross 6.x): the Android setup
// with the AppCompat (support fragment) presenter.
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public abstract class MvxAppCompatSetup<TApplication> : MvxAndroidSetup<TApplication>
        where TApplication : class, IMvxApplication, new()
    {
        protected override IMvxAndroidViewPresenter CreateViewPresenter()
        {
            return new MvxAppCompatViewPresenter(AndroidViewAssemblies);
        }
    }
}
