// Stand-in for android.support.v4.app.FragmentTabHost: each tab carries a fragment class; selecting a tab puts a new
// fragment of that class into the real tab content container (replacing the previous tab's).
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace Android.Support.V4.App
{
    public class FragmentTabHost : TabHost
    {
        public void ClearAllTabs() { classes.Clear(); Tabs.Clear(); TabWidget.RemoveAllViews(); }
        readonly Dictionary<TabSpec, KeyValuePair<Java.Lang.Class, Bundle>> classes = new Dictionary<TabSpec, KeyValuePair<Java.Lang.Class, Bundle>>();
        FragmentManager manager;
        int containerId;

        public FragmentTabHost(Context context) : base(context) { }
        public FragmentTabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void Setup(Context context, FragmentManager manager, int containerId)
        {
            this.manager = manager;
            this.containerId = containerId;
        }

        public void AddTab(TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
        {
            classes[tabSpec] = new KeyValuePair<Java.Lang.Class, Bundle>(clss, args);
            AddTab(tabSpec);
        }

        protected override void OnTabSelected(TabSpec tab)
        {
            if (manager == null || !classes.TryGetValue(tab, out var c)) return;
            // Each selection makes a new fragment and replaces the shown one, unlike the support
            // library, which keeps a tab's fragment and detaches and reattaches it.
            var fragment = (Fragment)Java.Lang.Object.CreateInstance(c.Key.Type);
            fragment.Arguments = c.Value;
            manager.BeginTransaction().Replace(containerId, fragment, tab.Tag).Commit();
        }
    }
}
