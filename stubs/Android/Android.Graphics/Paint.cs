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
        public bool AntiAlias { get => (Flags & PaintFlags.AntiAlias) != 0; set => Flags = value ? Flags | PaintFlags.AntiAlias : Flags & ~PaintFlags.AntiAlias; }
        public Cap StrokeCap { get; set; } = Cap.Butt;
        public Shader Shader { get; private set; }
        public Xfermode Xfermode { get; private set; }
        public Shader SetShader(Shader shader) => Shader = shader;
        public Xfermode SetXfermode(Xfermode xfermode) => Xfermode = xfermode;
        /// <summary>Widths per character with no font metrics: 0.6 of the text size each (as MeasureText).</summary>
        public int GetTextWidths(string text, float[] widths)
        {
            var size = (TextSize > 0 ? TextSize : 14) * 0.6f;
            for (int i = 0; i < text.Length && i < widths.Length; i++) widths[i] = size;
            return text.Length;
        }
        /// <summary>Metrics with no font here: ascent 0.8 and descent 0.2 of the text size.</summary>
        public FontMetrics GetFontMetrics()
        {
            var size = TextSize > 0 ? TextSize : 14;
            return new FontMetrics { Ascent = -0.8f * size, Top = -0.9f * size, Descent = 0.2f * size, Bottom = 0.25f * size };
        }
        public class FontMetrics : Java.Lang.Object
        {
            public float Ascent { get; set; }
            public float Bottom { get; set; }
            public float Descent { get; set; }
            public float Leading { get; set; }
            public float Top { get; set; }
        }
        public sealed class Cap : Java.Lang.Object
        {
            Cap(string name) { Name = name; }
            public string Name { get; }
            public static readonly Cap Butt = new Cap("BUTT");
            public static readonly Cap Round = new Cap("ROUND");
            public static readonly Cap Square = new Cap("SQUARE");
            public static Cap ValueOf(string name)
            {
                switch (name) { case "BUTT": return Butt; case "ROUND": return Round; case "SQUARE": return Square; }
                throw new Java.Lang.IllegalArgumentException("No enum constant android.graphics.Paint.Cap." + name);
            }
            public override string ToString() => Name;
        }

        public void Reset() { Flags = 0; Color = default; Alpha = 255; Dither = false; FilterBitmap = false; StrokeWidth = 0; TextAlign = Align.Left; TextSize = 0; PaintStyle = Style.Fill; Typeface = null; PathEffect = null; }
        public void SetStyle(Style style) => PaintStyle = style;
        /// <summary>The text's width: no font metrics on this host, so each character counts 0.6 of the text size.</summary>
        public float MeasureText(string text) => (text ?? "").Length * TextSize * 0.6f;
        /// <summary>Bounds of text[start..end) with no font metrics on this host: half the text size wide per character, the text size high.</summary>
        public void GetTextBounds(string text, int start, int end, Rect bounds)
        {
            var size = TextSize > 0 ? TextSize : 14;
            bounds.Set(0, -(int)size, (int)((end - start) * size / 2), 0);
        }
        public Typeface SetTypeface(Typeface typeface) => Typeface = typeface;
        public PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;

        public enum Style { Fill, Stroke, FillAndStroke }
        public enum Align { Left, Center, Right }
    }

    [System.Flags]
    public enum PaintFlags { AntiAlias = 1, FilterBitmap = 2, Dither = 4, UnderlineText = 8, StrikeThruText = 16 }
}
