// Stand-in for android.support.v4.widget.DrawerLayout: a container whose drawer is open or closed; tells its listeners.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.Widget
{
    using View = Android.Views.View; // Android.Support.V4.View is a namespace too
    public class DrawerLayout : ViewGroup
    {
        readonly List<IDrawerListener> listeners = new List<IDrawerListener>();
        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public DrawerLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public bool DrawerOpen { get; private set; }
        public event EventHandler<DrawerOpenedEventArgs> DrawerOpened;
        public event EventHandler<DrawerClosedEventArgs> DrawerClosed;

        /// <summary>The drawer: the child laid out at the start/left edge (else the last child).</summary>
        public View Drawer => Children.FirstOrDefault(c => c.Attributes?.GetAttributeValue(null, "layout_gravity") is string g && (g.Contains("start") || g.Contains("left") || g.Contains("end") || g.Contains("right"))) ?? Children.LastOrDefault();

        [Obsolete] public void SetDrawerListener(IDrawerListener listener) { listeners.Clear(); if (listener != null) listeners.Add(listener); }

        /// <summary>
        /// The gravity or view argument is ignored, so one open flag serves every drawer, unlike
        /// the support library, which opens or closes only the named drawer.
        /// </summary>
        public void OpenDrawer(int gravity) => Set(true);
        public void OpenDrawer(View drawer) => Set(true);
        public void CloseDrawer(int gravity) => Set(false);
        public void CloseDrawer(View drawer) => Set(false);
        public void CloseDrawers() => Set(false);

        void Set(bool open)
        {
            // Listeners and events fire at once, with no slide or state-change calls, unlike the
            // support library, which reports them as the drawer animates.
            if (DrawerOpen == open) return;
            DrawerOpen = open;
            var d = Drawer;
            foreach (var l in listeners.ToList()) { if (open) l.OnDrawerOpened(d); else l.OnDrawerClosed(d); }
            if (open) DrawerOpened?.Invoke(this, new DrawerOpenedEventArgs(d)); else DrawerClosed?.Invoke(this, new DrawerClosedEventArgs(d));
        }

        public interface IDrawerListener : IJavaObject
        {
            void OnDrawerClosed(View drawerView);
            void OnDrawerOpened(View drawerView);
            void OnDrawerSlide(View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public class DrawerOpenedEventArgs : EventArgs
        {
            public DrawerOpenedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }
        public class DrawerClosedEventArgs : EventArgs
        {
            public DrawerClosedEventArgs(View drawerView) { DrawerView = drawerView; }
            public View DrawerView { get; }
        }
    }
}
