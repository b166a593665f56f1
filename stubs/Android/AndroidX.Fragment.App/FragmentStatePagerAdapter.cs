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

        public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object @object)
        {
            made.Remove(position);
            // The fragment's state is dropped, unlike the library, which saves it to restore the
            // page later.
            if (@object is Fragment f) fragmentManager?.BeginTransaction().Remove(f).CommitNowAllowingStateLoss();
        }
    }
}
