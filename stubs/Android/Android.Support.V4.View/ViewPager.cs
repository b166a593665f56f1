// Stand-in for android.support.v4.view.ViewPager: the current item's page is made by the adapter when shown and kept while
// within OffscreenPageLimit of the current item, else destroyed through it; a replaced adapter's pages, and on
// NotifyDataSetChanged those GetItemPosition calls PositionNone, are destroyed through it too; raises PageSelected when the
// current item changes.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public class ViewPager : ViewGroup
    {
        protected ViewPager(System.IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        private PagerAdapter adapter;
        private int currentItem;
        private readonly System.Collections.Generic.Dictionary<int, Java.Lang.Object> pages = new System.Collections.Generic.Dictionary<int, Java.Lang.Object>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) { State = state; }
            public int State { get; }
        }
        public const int ScrollStateIdle = 0;
        public const int ScrollStateDragging = 1;
        readonly System.Collections.Generic.List<IOnPageChangeListener> pageChangeListeners = new System.Collections.Generic.List<IOnPageChangeListener>();
        public void AddOnPageChangeListener(IOnPageChangeListener listener) => pageChangeListeners.Add(listener);
        /// <summary>
        /// Values below 1 are kept as they are here, unlike the support library, which raises them
        /// to 1.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;
        // a Java method of its own: a subclass's CurrentItem override does not see it
        public void SetCurrentItem(int item, bool smoothScroll) => SetItem(item);
        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null) adapter.DataSetChanged -= OnDataSetChanged;
                DestroyPages(p => true);
                adapter = value;
                if (adapter != null) adapter.DataSetChanged += OnDataSetChanged;
                currentItem = 0;
                ShowPage();
            }
        }

        public virtual int CurrentItem
        {
            get => currentItem;
            set => SetItem(value);
        }

        private void SetItem(int value)
        {
            // An out-of-range item is ignored here, unlike the support library, which clamps it to
            // the first or last page.
            if (adapter == null || value < 0 || value >= adapter.Count)
                return;
            var changed = value != currentItem;
            currentItem = value;
            ShowPage();
            if (changed)
            {
                PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
                foreach (var l in pageChangeListeners.ToArray()) l.OnPageSelected(value);
            }
        }

        private void OnDataSetChanged(object sender, EventArgs e)
        {
            DestroyPages(p => adapter.GetItemPosition(pages[p]) == PagerAdapter.PositionNone);
            if (currentItem >= adapter.Count) currentItem = Math.Max(0, adapter.Count - 1);
            ShowPage();
        }

        private void ShowPage()
        {
            DestroyPages(p => Math.Abs(p - currentItem) > OffscreenPageLimit);
            // Only the current page is made; neighbours within OffscreenPageLimit are kept once
            // made but never made ahead, unlike the support library, which creates them in
            // advance.
            if (adapter != null && adapter.Count > 0 && !pages.ContainsKey(currentItem))
                pages[currentItem] = adapter.InstantiateItem(this, currentItem);
        }

        /// <summary>The host's: whether a child view is the current item's page, the one a user sees.</summary>
        public bool ShowsPage(Android.Views.View child) => pages.TryGetValue(currentItem, out var page) && adapter.IsViewFromObject(child, page);

        private void DestroyPages(Func<int, bool> which)
        {
            foreach (var p in new System.Collections.Generic.List<int>(pages.Keys))
                if (which(p)) { adapter.DestroyItem(this, p, pages[p]); pages.Remove(p); }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
