using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;

namespace Sense
{
    /// <summary>
    /// Shape filled with one colour at the given alpha (0-255).
    /// </summary>
    public class CustomShapeDrawable : ShapeDrawable
    {
        public CustomShapeDrawable(Shape s, Color fill, int alpha)
            : base(s)
        {
            Paint.Color = fill;
            Paint.SetStyle(Paint.Style.Fill);
            Paint.Alpha = alpha;
        }
    }
}
