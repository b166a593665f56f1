// Stand-in for android.support.design.widget.NavigationView: carries the menu of its app:menu attribute (and a
// header from app:headerLayout); picking an item raises NavigationItemSelected.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public class NavigationView : FrameLayout, IMenuHost
    {
        MenuImpl menu;

        public NavigationView(Context context) : base(context) { }
        public NavigationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var m = attrs?.GetAttributeValue(null, "menu");
            if (m != null && m.StartsWith("@menu/"))
                new MenuInflater(context).Inflate(ResourceTable.GetId("Menu", m.Substring(6), context.GetType().Assembly, false), Menu);
            var h = attrs?.GetAttributeValue(null, "headerLayout");
            if (h != null && h.StartsWith("@layout/"))
                InflateHeaderView(ResourceTable.GetId("Layout", h.Substring(8), context.GetType().Assembly, false));
        }
        protected NavigationView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public IMenu Menu => menu ??= new MenuImpl(Context);
        public MenuImpl HostMenu => (MenuImpl)Menu;
        public View InflateHeaderView(int res)
        {
            // The header becomes a direct child of this FrameLayout here, while Android's
            // NavigationView puts it at the top of its menu list.
            var v = LayoutInflater.From(Context).Inflate(res, this, false);
            AddView(v);
            return v;
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public bool SelectHostMenuItem(IMenuItem item)
        {
            bool handled = false;
            if (NavigationItemSelected != null)
            {
                var e = new NavigationItemSelectedEventArgs(true, item);
                NavigationItemSelected(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(bool handled, IMenuItem menuItem) { Handled = handled; MenuItem = menuItem; }
            public bool Handled { get; set; }
            public IMenuItem MenuItem { get; }
        }
    }
}
