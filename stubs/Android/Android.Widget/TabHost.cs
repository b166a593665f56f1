// Stand-in for android.widget.TabHost: tabs with indicator views; tapping an indicator (or setting the current tab)
// selects that tab and raises TabChanged.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TabHost : FrameLayout
    {
        protected readonly List<TabSpec> Tabs = new List<TabSpec>();
        int current = -1;

        public TabHost(Context context) : base(context) { }
        public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<TabChangeEventArgs> TabChanged;

        TabWidget tabWidget;
        public TabWidget TabWidget
        {
            get
            {
                if (tabWidget == null)
                {
                    // Found or created on first use here; Android sets it only in setup() and
                    // needs setup() before addTab.
                    tabWidget = FindViewById(Android.Resource.Id.Tabs) as TabWidget;
                    if (tabWidget == null) { tabWidget = new TabWidget(Context) { Id = Android.Resource.Id.Tabs }; AddView(tabWidget, 0); }
                }
                return tabWidget;
            }
        }

        public int CurrentTab
        {
            get => current;
            set => SetCurrentTab(value);
        }
        public string CurrentTabTag => current >= 0 && current < Tabs.Count ? Tabs[current].Tag : null;

        public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

        public virtual void AddTab(TabSpec tabSpec)
        {
            var index = Tabs.Count;
            Tabs.Add(tabSpec);
            // A label-only tab gets no indicator view here, whereas Android builds one; a tab
            // without any indicator or content is accepted, where Android throws.
            if (tabSpec.IndicatorView != null)
            {
                tabSpec.IndicatorView.Clickable = true;
                tabSpec.IndicatorView.Click += (s, e) => SetCurrentTab(index);
                TabWidget.AddView(tabSpec.IndicatorView);
            }
            if (current == -1) SetCurrentTab(0);
        }

        public void SetCurrentTab(int index)
        {
            if (index < 0 || index >= Tabs.Count || index == current) return;
            current = index;
            OnTabSelected(Tabs[index]);
            TabChanged?.Invoke(this, new TabChangeEventArgs(Tabs[index].Tag));
        }

        public void SetCurrentTabByTag(string tag)
        {
            var i = Tabs.FindIndex(t => t.Tag == tag);
            if (i >= 0) SetCurrentTab(i);
        }

        protected virtual void OnTabSelected(TabSpec tab) { }

        public class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag) { Tag = tag; }
            public string Tag { get; }
            public View IndicatorView { get; private set; }
            public string IndicatorLabel { get; private set; }
            public TabSpec SetIndicator(View view) { IndicatorView = view; return this; }
            public TabSpec SetIndicator(string label) { IndicatorLabel = label; return this; }
        }

        public class TabChangeEventArgs : EventArgs
        {
            public TabChangeEventArgs(string tabId) { TabId = tabId; }
            public string TabId { get; }
        }
    }
}
