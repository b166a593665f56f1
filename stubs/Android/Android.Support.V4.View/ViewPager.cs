// Stand-in for android.support.v4.view.ViewPager: shows one page of its adapter at a time (the current item's page is made
// by the adapter, the previous one destroyed) and raises PageSelected when the current item changes.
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
        private Java.Lang.Object currentPage;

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
            if (currentItem >= adapter.Count) currentItem = Math.Max(0, adapter.Count - 1);
            ShowPage();
        }

        private void ShowPage()
        {
            if (currentPage != null)
                adapter?.DestroyItem(this, currentItem, currentPage);
            currentPage = null;
            if (adapter != null && adapter.Count > 0)
                currentPage = adapter.InstantiateItem(this, currentItem);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}
