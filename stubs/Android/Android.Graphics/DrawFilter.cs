// Stand-in for android.graphics.DrawFilter.
namespace Android.Graphics
{
    public class DrawFilter : Java.Lang.Object { }
}
