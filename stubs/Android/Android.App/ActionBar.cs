// Stand-in for android.app.ActionBar: holds title, subtitle, shown state and the home-as-up switch.
namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public bool HomeAsUp { get; private set; }
        public Android.Views.View CustomView { get; set; }
        /// <summary>
        /// Always 56, whatever the density; Android gives the bar's measured height in pixels.
        /// </summary>
        public int Height => 56;
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
        public void SetTitle(int resId) { }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetIcon(int resId) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
    }
}
