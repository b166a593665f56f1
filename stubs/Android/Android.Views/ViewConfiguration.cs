// Stand-in for android.view.ViewConfiguration: the touch slop, Android's 8 dp in the context's pixels.
using Android.Content;

namespace Android.Views
{
    public class ViewConfiguration : Java.Lang.Object
    {
        readonly float density;
        ViewConfiguration(float density) { this.density = density; }

        public static ViewConfiguration Get(Context context) => new ViewConfiguration(context.Resources.DisplayMetrics.Density);

        public int ScaledTouchSlop => (int)(8 * density + 0.5f);
    }
}
