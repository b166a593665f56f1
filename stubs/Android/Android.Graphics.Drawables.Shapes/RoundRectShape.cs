// Stand-in for android.graphics.drawable.shapes.RoundRectShape: a rectangle with rounded corners (radii kept).
namespace Android.Graphics.Drawables.Shapes
{
    public class RoundRectShape : Shape
    {
        public RoundRectShape(float[] outerRadii, RectF inset, float[] innerRadii)
        {
            OuterRadii = outerRadii;
            Inset = inset;
            InnerRadii = innerRadii;
        }

        public float[] OuterRadii { get; }
        public RectF Inset { get; }
        public float[] InnerRadii { get; }
    }
}
