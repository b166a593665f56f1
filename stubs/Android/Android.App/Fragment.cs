// Stand-in for android.app Fragment: lifecycle driven by its FragmentManager; OnCreateView's view goes into the container
// (all in FragmentBase, shared with the support and androidx fragments).
using System;
using Android.Runtime;

namespace Android.App
{
    public class Fragment : FragmentBase<Activity, Fragment, FragmentManager, FragmentTransaction>
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        private protected override FragmentManager NewChildManager() => new FragmentManager(Activity, this);
    }
}
