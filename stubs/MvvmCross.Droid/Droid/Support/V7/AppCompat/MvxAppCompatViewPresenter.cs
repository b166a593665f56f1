// Stand-in for MvvmCross.Droid.Support.V7.AppCompat.MvxAppCompatViewPresenter (MvvmCross 6.x): the presenter for support
// fragments (the fragment handling lives in the MvxAndroidViewPresenter stand-in).
using System.Collections.Generic;
using System.Reflection;
using MvvmCross.Platforms.Android.Presenters;

namespace MvvmCross.Droid.Support.V7.AppCompat
{
    public class MvxAppCompatViewPresenter : MvxAndroidViewPresenter
    {
        public MvxAppCompatViewPresenter(IEnumerable<Assembly> androidViewAssemblies) : base(androidViewAssemblies)
        {
        }
    }
}
