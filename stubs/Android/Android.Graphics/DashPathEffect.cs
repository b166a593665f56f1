// Stand-in for android.graphics.DashPathEffect: the dash intervals and phase.
namespace Android.Graphics
{
    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase) { Intervals = intervals; Phase = phase; }
        public float[] Intervals { get; }
        public float Phase { get; }
    }
}
