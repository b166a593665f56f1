// Stand-in for MvvmCross.Platforms.Android.Views.MvxAndroidViewDispatcher (MvvmCross 6.x): a main-thread action runs
// inline on the UI thread and is posted to it from any other thread (e.g. a timer's), as the Android dispatcher does.
using System;
using MvvmCross.Presenters;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxAndroidViewDispatcher : MvxViewDispatcher
    {
        public MvxAndroidViewDispatcher(IMvxViewPresenter presenter) : base(presenter)
        {
        }

        public override bool IsOnMainThread => global::Android.Runtime.ActivityThread.IsUiThread;

        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            global::Android.Runtime.ActivityThread.RunOnUi(() => ExceptionMaskedAction(action, maskExceptions));
            return true;
        }
    }
}
