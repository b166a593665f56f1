// Stand-in for android.graphics.Matrix: the scale and translation the code sets.
namespace Android.Graphics
{
    public class Matrix : Java.Lang.Object
    {
        public float ScaleX { get; private set; } = 1;
        public float ScaleY { get; private set; } = 1;
        public float TranslateX { get; private set; }
        public float TranslateY { get; private set; }
        public bool PreScale(float sx, float sy) { ScaleX *= sx; ScaleY *= sy; return true; }
        public bool PostTranslate(float dx, float dy) { TranslateX += dx; TranslateY += dy; return true; }
    }
}
