// Stand-in for android.graphics.PaintFlagsDrawFilter: keeps the flags it clears and sets.
namespace Android.Graphics
{
    public class PaintFlagsDrawFilter : DrawFilter
    {
        public PaintFlagsDrawFilter(PaintFlags clearBits, PaintFlags setBits) { ClearBits = clearBits; SetBits = setBits; }
        public PaintFlags ClearBits { get; }
        public PaintFlags SetBits { get; }
    }
}
