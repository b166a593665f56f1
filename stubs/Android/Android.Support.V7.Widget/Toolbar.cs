// Stand-in for android.support.v7.widget.Toolbar: title, navigation click and an inflatable menu.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    // Android.Support.V7.View (a namespace) would hide Android.Views.View here
    using View = Android.Views.View;
    public class Toolbar : ViewGroup, IMenuHost
    {
        View.IOnClickListener navigationListener;
        public void SetNavigationOnClickListener(View.IOnClickListener listener) => navigationListener = listener;
        MenuImpl menu;
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { Title = ResourceTable.Resolve(attrs?.GetAttributeValue(null, "title")); }
        /// <summary>
        /// The style attribute is ignored here, unlike Android, which takes default styling from
        /// it.
        /// </summary>
        public Toolbar(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string Title { get; set; }
        public string Subtitle { get; set; }
        public IMenu Menu => menu ??= new MenuImpl(Context);
        public MenuImpl HostMenu => (MenuImpl)Menu;
        public string HostDescription => Title == null ? null : "\"" + Title + "\"";

        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

        public void SetTitle(int resId) => Title = Context.GetString(resId);

        public bool SelectHostMenuItem(IMenuItem item)
        {
            var e = new MenuItemClickEventArgs(true, item);
            MenuItemClick?.Invoke(this, e);
            return e.Handled;
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(View v) { View = v; }
            public View View { get; }
        }
        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }
}
