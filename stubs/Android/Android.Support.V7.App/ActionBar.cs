// Stand-in for android.support.v7.app.ActionBar: its title shows on the toolbar that stands in for it (if any).
namespace Android.Support.V7.App
{
    public class ActionBar : Android.App.ActionBar
    {
        readonly Android.Support.V7.Widget.Toolbar toolbar;
        string title;
        public ActionBar(Android.Support.V7.Widget.Toolbar toolbar) { this.toolbar = toolbar; }
        public new string Title
        {
            get => toolbar != null ? toolbar.Title : title;
            set { if (toolbar != null) toolbar.Title = value; else title = value; base.Title = value; }
        }
    }
}
