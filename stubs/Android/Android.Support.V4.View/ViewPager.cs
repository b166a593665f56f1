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
        private PagerAdapter adapter;
        private int currentItem;
        private Java.Lang.Object currentPage;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                adapter = value;
                currentItem = 0;
                ShowPage();
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set
            {
                if (adapter == null || value < 0 || value >= adapter.Count)
                    return;
                var changed = value != currentItem;
                currentItem = value;
                ShowPage();
                if (changed)
                    PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
            }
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
