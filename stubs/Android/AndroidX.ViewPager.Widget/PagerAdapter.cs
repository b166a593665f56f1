// Stand-in for androidx.viewpager.widget.PagerAdapter (same as the support-library one): makes the pages of a ViewPager.
namespace AndroidX.ViewPager.Widget
{
    /// <summary>
    /// Makes a ViewPager's pages; item creation and removal go to the support-library adapter it
    /// derives from.
    /// </summary>
    public abstract class PagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        protected PagerAdapter() { }
        protected PagerAdapter(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position) => base.InstantiateItem(container, position);
        public override void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object @object) => base.DestroyItem(container, position, @object);
        public override int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;
    }
}
