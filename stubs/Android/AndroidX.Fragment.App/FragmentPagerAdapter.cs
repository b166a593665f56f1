// Stand-in for androidx.fragment.app.FragmentPagerAdapter: each page is the fragment GetItem makes, added to the
// pager's container through the fragment manager (made once per position and kept).
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace AndroidX.Fragment.App
{
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        internal readonly FragmentManager fragmentManager;
        internal readonly Dictionary<int, Fragment> made = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapter(FragmentManager fm) { fragmentManager = fm; }
        protected FragmentPagerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
        {
            if (made.TryGetValue(position, out var fragment)) return fragment;
            fragment = GetItem(position);
            made[position] = fragment;
            if (fragmentManager != null && container != null)
            {
                // Gives the container a new id, where the library throws when the container has
                // none.
                if (container.Id <= 0) container.Id = Android.Views.View.GenerateViewId();
                // Commits at once, unlike the library, which commits its page transaction in
                // FinishUpdate.
                fragmentManager.BeginTransaction().Add(container.Id, fragment, "android:switcher:" + container.Id + ":" + position).CommitNowAllowingStateLoss();
            }
            return fragment;
        }

        public override Java.Lang.Object InstantiateItem(Android.Views.View container, int position) => InstantiateItem(container as Android.Views.ViewGroup, position);

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }
}
