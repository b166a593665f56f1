// Stand-in for android.graphics.Matrix: the scale and translation the code sets.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        public const int MscaleX = 0, MskewX = 1, MtransX = 2, MskewY = 3, MscaleY = 4, MtransY = 5, Mpersp0 = 6, Mpersp1 = 7, Mpersp2 = 8;
        public enum ScaleToFit { Fill = 0, Start = 1, Center = 2, End = 3 }
        public void Set(Matrix src) { ScaleX = src?.ScaleX ?? 1; ScaleY = src?.ScaleY ?? 1; TranslateX = src?.TranslateX ?? 0; TranslateY = src?.TranslateY ?? 0; Rotation = src?.Rotation ?? 0; }
        public void GetValues(float[] values) { values[MscaleX] = ScaleX; values[MskewX] = 0; values[MtransX] = TranslateX; values[MskewY] = 0; values[MscaleY] = ScaleY; values[MtransY] = TranslateY; values[Mpersp0] = 0; values[Mpersp1] = 0; values[Mpersp2] = 1; }
        public bool PostScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; TranslateX *= sx; TranslateY *= sy; return true; }
        public bool PostScale(float sx, float sy, float px, float py) { ScaleX *= sx; ScaleY *= sy; TranslateX = (TranslateX - px) * sx + px; TranslateY = (TranslateY - py) * sy + py; return true; }
        public bool SetRectToRect(RectF src, RectF dst, ScaleToFit stf)
        {
            if (src.Width() <= 0 || src.Height() <= 0) { ScaleX = ScaleY = 1; TranslateX = TranslateY = 0; return false; }
            float sx = dst.Width() / src.Width(), sy = dst.Height() / src.Height();
            if (stf != ScaleToFit.Fill) { sx = sy = System.Math.Min(sx, sy); }
            float dx = dst.Left - src.Left * sx, dy = dst.Top - src.Top * sy;
            if (stf == ScaleToFit.Center) { dx += (dst.Width() - src.Width() * sx) / 2; dy += (dst.Height() - src.Height() * sy) / 2; }
            else if (stf == ScaleToFit.End) { dx += dst.Width() - src.Width() * sx; dy += dst.Height() - src.Height() * sy; }
            ScaleX = sx; ScaleY = sy; TranslateX = dx; TranslateY = dy; Rotation = 0; return true;
        }

        public float ScaleX { get; private set; } = 1;
        public float ScaleY { get; private set; } = 1;
        public float TranslateX { get; private set; }
        public float TranslateY { get; private set; }
        public bool PreScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; return true; }
        public bool PostTranslate(float dx, float dy) { TranslateX += dx; TranslateY += dy; return true; }
        public float Rotation { get; private set; }
        public bool PostRotate(float degrees) { Rotation = (Rotation + degrees) % 360; return true; }
    }
}
