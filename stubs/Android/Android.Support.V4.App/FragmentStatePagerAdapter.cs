// Stand-in for android.support.v4.app.FragmentStatePagerAdapter (as FragmentPagerAdapter here): a page is the fragment GetItem makes, put into the pager
// (its container) through the fragment manager; the page left is removed.
namespace Android.Support.V4.App
{
    public abstract class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
    }
}
