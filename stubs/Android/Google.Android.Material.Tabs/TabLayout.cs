// Stand-in for com.google.android.material.tabs.TabLayout: a strip of tabs (text, icon, tag); selecting a tab tells the
// listeners and, when set up with a ViewPager, moves the pager (and the pager's page moves the tab).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Google.Android.Material.Tabs
{
    public class TabLayout : global::Android.Widget.HorizontalScrollView
    {
        public void SetScrollPosition(int position, float positionOffset, bool updateSelectedTabView) { if (updateSelectedTabView) { var t = GetTabAt(position); if (t != null && t != selected) { selected = t; } } }

        readonly List<Tab> tabs = new List<Tab>();
        readonly List<IOnTabSelectedListener> listeners = new List<IOnTabSelectedListener>();
        readonly global::Android.Widget.LinearLayout strip;
        Tab selected;

        public TabLayout(Context context) : this(context, null) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            strip = new global::Android.Widget.LinearLayout(context);
            AddView(strip);
        }

        public int TabCount => tabs.Count;
        public int SelectedTabPosition => selected?.Position ?? -1;
        public Tab GetTabAt(int index) => index >= 0 && index < tabs.Count ? tabs[index] : null;
        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab) => AddTab(tab, tabs.Count == 0);
        public void AddTab(Tab tab, bool setSelected)
        {
            tab.Position = tabs.Count;
            tabs.Add(tab);
            strip.AddView(tab.TabView);
            if (setSelected) SelectTab(tab);
        }

        public void RemoveAllTabs() { tabs.Clear(); strip.RemoveAllViews(); selected = null; }
        public void AddOnTabSelectedListener(IOnTabSelectedListener listener) => listeners.Add(listener);

        public void SelectTab(Tab tab)
        {
            if (tab == selected)
            {
                foreach (var l in listeners.ToArray()) l.OnTabReselected(tab);
                return;
            }
            var old = selected;
            selected = tab;
            if (old != null) foreach (var l in listeners.ToArray()) l.OnTabUnselected(old);
            if (tab != null) foreach (var l in listeners.ToArray()) l.OnTabSelected(tab);
        }

        /// <summary>
        /// Tabs are built once from the adapter, and later adapter changes are not followed; each
        /// call adds another pager listener and page handler without removing earlier ones, which
        /// the real method does remove.
        /// </summary>
        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            RemoveAllTabs();
            var adapter = viewPager.Adapter as AndroidX.ViewPager.Widget.PagerAdapter;
            for (int i = 0; i < (adapter?.Count ?? 0); i++)
                AddTab(NewTab().SetText(adapter.GetPageTitleFormatted(i)?.ToString()), i == viewPager.CurrentItem);
            AddOnTabSelectedListener(new PagerListener(viewPager));
            viewPager.PageSelected += (s, e) => { var t = GetTabAt(e.Position); if (t != null && t != selected) SelectTab(t); };
        }

        sealed class PagerListener : Java.Lang.Object, IOnTabSelectedListener
        {
            readonly AndroidX.ViewPager.Widget.ViewPager pager;
            public PagerListener(AndroidX.ViewPager.Widget.ViewPager pager) { this.pager = pager; }
            public void OnTabSelected(Tab tab) { if (pager.CurrentItem != tab.Position) pager.CurrentItem = tab.Position; }
            public void OnTabUnselected(Tab tab) { }
            public void OnTabReselected(Tab tab) { }
        }

        public interface IOnTabSelectedListener : global::Android.Runtime.IJavaObject
        {
            void OnTabSelected(Tab tab);
            void OnTabUnselected(Tab tab);
            void OnTabReselected(Tab tab);
        }

        public class Tab : Java.Lang.Object
        {
            readonly TabLayout parent;
            internal Tab(TabLayout parent)
            {
                this.parent = parent;
                View = new global::Android.Widget.TextView(parent.Context);
                View.Click += (s, e) => Select();
                // as on Android, the strip holds one view per tab: its icon, then its text
                TabView = new global::Android.Widget.LinearLayout(parent.Context);
                // This ImageView is never given Icon, and CustomView is never shown, so only the
                // text appears; the real tab displays both.
                TabView.AddView(new global::Android.Widget.ImageView(parent.Context));
                TabView.AddView(View);
            }
            internal global::Android.Widget.LinearLayout TabView { get; }
            public global::Android.Widget.TextView View { get; }
            public int Position { get; internal set; } = -1;
            public string Text => View.Text;
            public Java.Lang.Object Tag { get; set; }
            public global::Android.Graphics.Drawables.Drawable Icon { get; set; }
            public global::Android.Views.View CustomView { get; set; }
            public bool IsSelected => parent.selected == this;
            public Tab SetText(string text) { View.Text = text; return this; }
            public Tab SetText(Java.Lang.ICharSequence text) => SetText(text?.ToString());
            public Tab SetTag(Java.Lang.Object tag) { Tag = tag; return this; }
            public Tab SetIcon(global::Android.Graphics.Drawables.Drawable icon) { Icon = icon; return this; }
            public Tab SetIcon(int resId) { Icon = parent.Context.Resources.GetDrawable(resId); return this; }
            public Tab SetCustomView(global::Android.Views.View view) { CustomView = view; return this; }
            public void Select() => parent.SelectTab(this);
        }
    }
}
