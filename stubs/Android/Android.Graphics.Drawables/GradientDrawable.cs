// Stand-in for android.graphics.drawable.GradientDrawable: holds its colours, stroke and corners (no drawing).
namespace Android.Graphics.Drawables
{
    public class GradientDrawable : Drawable
    {
        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[] colors) { GradientOrientation = orientation; Colors = colors; }

        public Orientation GradientOrientation { get; set; }
        public int[] Colors { get; private set; }
        public int StrokeWidth { get; private set; }
        public int StrokeColor { get; private set; }
        public float CornerRadius { get; private set; }

        public void SetColor(int argb) => Colors = new[] { argb };
        public void SetStroke(int width, int color) { StrokeWidth = width; StrokeColor = color; }
        public void SetCornerRadius(float radius) => CornerRadius = radius;

        public enum Orientation { TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr }
    }
}
