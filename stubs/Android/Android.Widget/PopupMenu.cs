// Stand-in for android.widget.PopupMenu: a menu anchored to a view; choosing an item (SelectItem, what a tap on it
// does) raises MenuItemClick and closes the menu.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class PopupMenu : Java.Lang.Object, Android.Runtime.IMenuHost
    {
        readonly MenuImpl menu;

        public PopupMenu(Context context, View anchor)
        {
            Context = context;
            Anchor = anchor;
            menu = new MenuImpl(context);
            MenuInflater = new MenuInflater(context);
        }

        /// <summary>Stand-in only: the popup menu now showing.</summary>
        public static PopupMenu Showing { get; private set; }

        public Context Context { get; }
        public View Anchor { get; }
        public IMenu Menu => menu;
        public MenuInflater MenuInflater { get; }
        public MenuImpl HostMenu => menu;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void Show() { Showing = this; }
        public void Dismiss() { if (Showing == this) Showing = null; }

        public bool SelectHostMenuItem(IMenuItem item)
        {
            Dismiss();
            var e = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, e);
            return e.Handled;
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}
