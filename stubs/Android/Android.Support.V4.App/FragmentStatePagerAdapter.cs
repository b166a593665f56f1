// Stand-in for android.support.v4.app.FragmentStatePagerAdapter: a page is the fragment GetItem makes, put into the pager
// (its container) through the fragment manager and kept for its position until the page is destroyed, so asking for a
// shown position again gives the page shown; the page left is removed.
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        readonly Dictionary<int, Java.Lang.Object> fragments = new Dictionary<int, Java.Lang.Object>();

        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            fragments.TryGetValue(position, out var fragment) ? fragment : fragments[position] = base.InstantiateItem(container, position);

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            fragments.Remove(position);
            base.DestroyItem(container, position, @object);
        }
    }
}
