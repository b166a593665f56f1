// Stand-in for android.text.style.ForegroundColorSpan.
namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public Android.Graphics.Color ForegroundColor { get; }
    }
}
