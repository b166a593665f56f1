// Stand-in for android.graphics.PointF.
namespace Android.Graphics
{
    public class PointF : Java.Lang.Object
    {
        public void Set(float x, float y) { X = x; Y = y; }
        public void Set(PointF p) { X = p.X; Y = p.Y; }

        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
