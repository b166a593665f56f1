// Stand-in for androidx.fragment.app.FragmentActivity (the support fragment manager).
using System;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);
    }
}
