// Stand-in for android.support.v7.view.menu.MenuBuilder (the AppCompat menu; can show icons in the overflow).
namespace Android.Support.V7.View.Menu
{
    public class MenuBuilder : Android.Views.MenuImpl
    {
        public MenuBuilder(Android.Content.Context context) : base(context) { }
        public bool OptionalIconsVisible { get; private set; }
        public void SetOptionalIconsVisible(bool visible) => OptionalIconsVisible = visible;
    }
}
