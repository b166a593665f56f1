// Stand-in for android.graphics.Paint: holds the style settings the code gives it.
namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public Paint() { }
        public Paint(PaintFlags flags) { Flags = flags; }

        public PaintFlags Flags { get; set; }
        public Color Color { get; set; }
        public int Alpha { get; set; } = 255;
        public bool Dither { get; set; }
        public bool FilterBitmap { get; set; }
        public float StrokeWidth { get; set; }
        public Align TextAlign { get; set; }
        public float TextSize { get; set; }
        public Style PaintStyle { get; private set; }
        public Typeface Typeface { get; private set; }
        public PathEffect PathEffect { get; private set; }

        public void Reset() { Flags = 0; Color = default; Alpha = 255; Dither = false; FilterBitmap = false; StrokeWidth = 0; TextAlign = Align.Left; TextSize = 0; PaintStyle = Style.Fill; Typeface = null; PathEffect = null; }
        public void SetStyle(Style style) => PaintStyle = style;
        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
        public PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;

        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Align { Left, Center, Right }
    }

    [System.Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4 }
}
