// Stand-in for android.support.design.widget.TabLayout: a row of tabs (a tab's custom view among its children); selecting
// one raises TabSelected (and moves a pager set up with it).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    using View = Android.Views.View;
    public class TabLayout : HorizontalScrollView
    {
        readonly List<Tab> tabs = new List<Tab>();
        Tab selected;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<TabSelectedEventArgs> TabSelected;
        public event EventHandler<TabUnselectedEventArgs> TabUnselected;
        public event EventHandler<TabReselectedEventArgs> TabReselected;

        public int TabCount => tabs.Count;
        public int SelectedTabPosition => selected == null ? -1 : tabs.IndexOf(selected);
        public Tab NewTab() => new Tab(this);
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;

        public void AddTab(Tab tab)
        {
            tabs.Add(tab);
            if (selected == null) Select(tab);
        }

        public void RemoveAllTabs() { tabs.Clear(); RemoveAllViews(); selected = null; }

        internal void Select(Tab tab)
        {
            if (tab == selected) { TabReselected?.Invoke(this, new TabReselectedEventArgs(tab)); return; }
            var old = selected;
            selected = tab;
            if (old != null) TabUnselected?.Invoke(this, new TabUnselectedEventArgs(old));
            TabSelected?.Invoke(this, new TabSelectedEventArgs(tab));
        }

        /// <summary>One tab per pager page (titles from the adapter); selecting a tab shows its page.</summary>
        public void SetupWithViewPager(Android.Support.V4.View.ViewPager viewPager)
        {
            RemoveAllTabs();
            var adapter = viewPager.Adapter;
            for (int i = 0; i < (adapter?.Count ?? 0); i++)
                AddTab(NewTab().SetText(adapter.GetPageTitleFormatted(i)?.ToString()));
            TabSelected += (s, e) => viewPager.CurrentItem = e.Tab.Position;
            viewPager.PageSelected += (s, e) => { var t = GetTabAt(e.Position); if (t != null && t != selected) Select(t); };
        }

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            internal Tab(TabLayout parent) { this.parent = parent; }
            public string Text { get; private set; }
            public View CustomView { get; private set; }
            public Java.Lang.Object Tag { get; set; }
            public int Position => parent.tabs.IndexOf(this);
            public bool IsSelected => parent.selected == this;
            public Tab SetText(string text) { Text = text; return this; }
            /// <summary>
            /// The custom view becomes a direct child of the TabLayout here, while Android shows it
            /// inside the tab's own view.
            /// </summary>
            public Tab SetCustomView(View view) { if (CustomView != null) parent.RemoveView(CustomView); CustomView = view; parent.AddView(view); return this; }
            /// <summary>
            /// The icon is ignored here, while Android shows it in the tab.
            /// </summary>
            public Tab SetIcon(int resId) { return this; }
            public void Select() => parent.Select(this);
        }

        public class TabSelectedEventArgs : EventArgs
        {
            public TabSelectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }
        public class TabUnselectedEventArgs : EventArgs
        {
            public TabUnselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }
        public class TabReselectedEventArgs : EventArgs
        {
            public TabReselectedEventArgs(Tab tab) { Tab = tab; }
            public Tab Tab { get; }
        }
    }
}
