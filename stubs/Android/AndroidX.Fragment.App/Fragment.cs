// Stand-in for androidx.fragment.app Fragment: lifecycle driven by its FragmentManager; OnCreateView's view goes into the container
// (all in FragmentBase, shared with the android.app and support fragments).
using System;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public class Fragment : FragmentBase<FragmentActivity, Fragment, FragmentManager, FragmentTransaction>
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        private protected override FragmentManager NewChildManager() => new FragmentManager(Activity, this);
    }
}
