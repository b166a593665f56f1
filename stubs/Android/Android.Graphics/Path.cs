// Stand-in for android.graphics.Path: keeps the points it is given.
using System.Collections.Generic;

namespace Android.Graphics
{
    public class Path : Java.Lang.Object
    {
        public readonly List<PointF> Points = new List<PointF>();
        public void MoveTo(float x, float y) => Points.Add(new PointF(x, y));
        public void LineTo(float x, float y) => Points.Add(new PointF(x, y));
        public void Reset() => Points.Clear();
    }
}
