// Stand-in for android.graphics.PathEffect.
namespace Android.Graphics
{
    public class PathEffect : Java.Lang.Object
    {
    }
}
