// Stand-in for android.graphics.Shader (a paint's fill pattern; no pixels here).
namespace Android.Graphics
{
    public class Shader : Java.Lang.Object
    {
        public enum TileMode { Clamp = 0, Repeat = 1, Mirror = 2 }
    }
}
