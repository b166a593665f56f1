// Stand-in for MvvmCross v3 Cirrious.MvvmCross.Droid.Views.MvxAndroidMainThreadDispatcher: hands actions to the UI thread.
using System;
using Android.Runtime;
using Cirrious.CrossCore.Core;

namespace Cirrious.MvvmCross.Droid.Platform
{
    public class MvxAndroidMainThreadDispatcher : IMvxMainThreadDispatcher
    {
        public bool RequestMainThreadAction(Action action)
        {
            ActivityThread.RunOnUi(action);
            return true;
        }
    }
}
