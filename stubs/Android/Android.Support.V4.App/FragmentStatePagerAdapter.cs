// Stand-in for android.support.v4.app.FragmentStatePagerAdapter (as FragmentPagerAdapter here): a page is the fragment GetItem makes, put into the pager
// (its container) through the fragment manager; the page left is removed.
using Android.Views;

namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager manager;
        protected FragmentStatePagerAdapter(FragmentManager fm) { manager = fm; }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            manager.BeginTransaction().Add(container.Id, fragment, "android:switcher:" + container.Id + ":" + position).Commit();
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            if (@object is Fragment f) manager.BeginTransaction().Remove(f).Commit();
        }

        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
    }
}
