// Stand-in for android.graphics.Canvas: nothing is drawn here (no pixels); it records the bitmaps and texts drawn on it; a
// canvas over a bitmap keeps its size, and the scale and translation set on it (saved and restored), so a PDF page's
// canvas puts what is drawn at its place.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public Canvas() { }
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; }
        public int Width => Bitmap?.Width ?? 0;
        public int Height => Bitmap?.Height ?? 0;

        public void DrawColor(Color color) { }
        public void DrawColor(Color color, PorterDuff.Mode mode) { }
        public virtual void DrawCircle(float cx, float cy, float radius, Paint paint) { }
        /// <summary>The bitmaps drawn at a place, in order (a record of the calls; no pixels).</summary>
        public readonly System.Collections.Generic.List<(Bitmap Bitmap, float Left, float Top)> DrawnBitmaps = new System.Collections.Generic.List<(Bitmap, float, float)>();
        public void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint) => DrawnBitmaps.Add((bitmap, left, top));
        public void DrawBitmap(Bitmap bitmap, Matrix matrix, Paint paint) { }
        /// <summary>The texts drawn, with their paint's colour, in order (a record of the calls; no pixels).</summary>
        public readonly System.Collections.Generic.List<(string Text, Color Color)> DrawnTexts = new System.Collections.Generic.List<(string, Color)>();
        public virtual void DrawText(string text, float x, float y, Paint paint) => DrawnTexts.Add((text, paint.Color));
        public virtual void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawArc(RectF oval, float startAngle, float sweepAngle, bool useCenter, Paint paint) { }
        public void DrawRect(RectF rect, Paint paint) { }
        public void DrawRect(Rect r, Paint paint) { }
        public virtual void DrawRect(float left, float top, float right, float bottom, Paint paint) { }
        public void DrawPath(Path path, Paint paint) { }
        public float ScaleFactorX { get; private set; } = 1f;
        public float ScaleFactorY { get; private set; } = 1f;
        public void Scale(float sx, float sy) { ScaleFactorX *= sx; ScaleFactorY *= sy; }
        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
        private float TranslateX { get; set; }
        private float TranslateY { get; set; }
        /// <summary>Where the point (x, y) drawn now lands on the canvas: scaled, then moved by the translation.</summary>
        protected float MapX(float x) => TranslateX + ScaleFactorX * x;
        protected float MapY(float y) => TranslateY + ScaleFactorY * y;
        readonly System.Collections.Generic.Stack<float[]> saved = new System.Collections.Generic.Stack<float[]>();
        public int Save() { saved.Push(new[] { ScaleFactorX, ScaleFactorY, TranslateX, TranslateY }); return saved.Count; }
        public void Restore() { if (saved.Count > 0) { var m = saved.Pop(); ScaleFactorX = m[0]; ScaleFactorY = m[1]; TranslateX = m[2]; TranslateY = m[3]; } }
        public void RestoreToCount(int count) { while (saved.Count >= count && saved.Count > 0) Restore(); }
        public void Translate(float dx, float dy) { TranslateX += ScaleFactorX * dx; TranslateY += ScaleFactorY * dy; }
        public void Rotate(float degrees, float px, float py) { }
        public bool ClipPath(Path path) => true;
        public void DrawPaint(Paint paint) { }
        public DrawFilter DrawFilter { get; set; }
    }
}
