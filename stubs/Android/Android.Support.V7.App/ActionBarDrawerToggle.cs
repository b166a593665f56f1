// Stand-in for android.support.v7.app.ActionBarDrawerToggle: the toolbar's navigation button opens/closes the drawer.
using Android.App;
using Android.Support.V4.Widget;
using Android.Views;

namespace Android.Support.V7.App
{
    // Android.Support.V7.View (a namespace) would hide Android.Views.View here
    using View = Android.Views.View;
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        readonly DrawerLayout drawer;
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            drawer = drawerLayout;
        }
        public ActionBarDrawerToggle(Activity activity, DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            drawer = drawerLayout;
            if (toolbar != null) toolbar.NavigationClick += (s, e) => Toggle();
        }

        public bool DrawerIndicatorEnabled { get; set; } = true;
        void Toggle() { if (drawer.DrawerOpen) drawer.CloseDrawers(); else drawer.OpenDrawer((int)GravityFlags.Start); }

        /// <summary>
        /// SyncState does nothing here, unlike the support library, which matches the indicator
        /// icon to the drawer's state.
        /// </summary>
        public void SyncState() { }
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item != null && item.ItemId == Android.Resource.Id.Home && DrawerIndicatorEnabled) { Toggle(); return true; }
            return false;
        }
        public virtual void OnDrawerClosed(View drawerView) { }
        public virtual void OnDrawerOpened(View drawerView) { }
        public virtual void OnDrawerSlide(View drawerView, float slideOffset) { }
        public virtual void OnDrawerStateChanged(int newState) { }
    }
}
