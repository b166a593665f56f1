// Stand-in for android.support.v4.view.PagerAdapter: makes the page views of a ViewPager.
namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual Java.Lang.Object InstantiateItem(Android.Views.View container, int position) => null;
        public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object) { }
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
    }
}
