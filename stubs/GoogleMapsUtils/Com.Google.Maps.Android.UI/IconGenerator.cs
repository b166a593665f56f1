// Stand-in for com.google.maps.android.ui.IconGenerator: a marker icon from a background and a content view (a blank
// bitmap; nothing is drawn).
namespace Com.Google.Maps.Android.UI
{
    public class IconGenerator : Java.Lang.Object
    {
        public IconGenerator(global::Android.Content.Context context) { }
        public global::Android.Graphics.Drawables.Drawable Background { get; private set; }
        public global::Android.Views.View ContentView { get; private set; }
        public void SetBackground(global::Android.Graphics.Drawables.Drawable background) => Background = background;
        public void SetContentView(global::Android.Views.View contentView) => ContentView = contentView;
        public global::Android.Graphics.Bitmap MakeIcon() => global::Android.Graphics.Bitmap.CreateBitmap(1, 1, global::Android.Graphics.Bitmap.Config.Argb8888);
        public global::Android.Graphics.Bitmap MakeIcon(string text) => MakeIcon();
    }
}
