// Stand-in for android.graphics.drawable.ShapeDrawable: a shape with the paint it is filled with (no drawing).
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable() { }
        public ShapeDrawable(Shape s) { Shape = s; }

        public Shape Shape { get; set; }
        public Paint Paint { get; } = new Paint();
    }
}
