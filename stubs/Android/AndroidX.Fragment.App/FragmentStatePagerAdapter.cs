// Stand-in for androidx.fragment.app.FragmentStatePagerAdapter: pages are fragments (see FragmentPagerAdapter); a
// destroyed page's fragment is removed.
using System;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
        protected FragmentStatePagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
