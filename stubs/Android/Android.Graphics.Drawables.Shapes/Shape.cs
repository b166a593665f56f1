// Stand-in for android.graphics.drawable.shapes.Shape: the base of drawable shapes.
namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }
}
