// Stand-in for android.graphics.drawable.Drawable (remembers which resource or colour it is; no pixels).
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public virtual void SetAlpha(int alpha) => Alpha = alpha;
        public static Drawable CreateFromPath(string pathName) => System.IO.File.Exists(pathName) ? new BitmapDrawable(BitmapFactory.DecodeFile(pathName)) { ResourceName = System.IO.Path.GetFileName(pathName) } : null;

        public string ResourceName { get; set; }
        public int Alpha { get; set; } = 255;
        public virtual int IntrinsicWidth => 0;
        public virtual int IntrinsicHeight => 0;
        /// <summary>
        /// The bounds are ignored, while the real drawable keeps them for drawing.
        /// </summary>
        public void SetBounds(int left, int top, int right, int bottom) { }
        public virtual int MinimumWidth => IntrinsicWidth;
        public virtual int MinimumHeight => IntrinsicHeight;
        public virtual void Draw(Canvas canvas) { }
        public void SetCallback(ICallback callback) { }
        public interface ICallback : Android.Runtime.IJavaObject { }
    }
}
