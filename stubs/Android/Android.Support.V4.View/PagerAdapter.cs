// Stand-in for android.support.v4.view.PagerAdapter: makes the page views of a ViewPager.
namespace Android.Support.V4.View
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        /// <summary>
        /// When not overridden, the View forms give null or do nothing here, unlike the support
        /// library, whose View forms throw UnsupportedOperationException.
        /// </summary>
        public virtual Java.Lang.Object InstantiateItem(Android.Views.View container, int position) => null;
        public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object @object) { }
        // the ViewGroup forms (what ViewPager calls) fall back to the View forms
        public virtual Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position) => InstantiateItem((Android.Views.View)container, position);
        public virtual void DestroyItem(Android.Views.ViewGroup container, int position, Java.Lang.Object @object) => DestroyItem((Android.Views.View)container, position, @object);
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Android.OS.IParcelable SaveState() => null;
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual void NotifyDataSetChanged() { DataSetChanged?.Invoke(this, System.EventArgs.Empty); }
        internal event System.EventHandler DataSetChanged;
        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);
    }
}
