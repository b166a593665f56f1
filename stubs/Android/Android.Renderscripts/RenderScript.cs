// Stand-in for android.renderscript.RenderScript: a compute context (no pixels are processed here).
using Android.Content;

namespace Android.Renderscripts
{
    public class RenderScript : Java.Lang.Object
    {
        public static RenderScript Create(Context context) => new RenderScript();

        public void Destroy() { }
    }
}
