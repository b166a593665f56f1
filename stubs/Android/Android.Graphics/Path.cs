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
        public bool IsClosed { get; private set; }
        public void Close() => IsClosed = true;
        public void AddCircle(float x, float y, float radius, Direction dir) { Points.Add(new PointF(x - radius, y)); Points.Add(new PointF(x + radius, y)); }
        public enum Direction { Cw = 0, Ccw = 1 }
    }
}
