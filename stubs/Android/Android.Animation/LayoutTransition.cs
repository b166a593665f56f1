// Stand-in for android.animation.LayoutTransition: the change animations of a view group (none are drawn).
namespace Android.Animation
{
    public class LayoutTransition : Java.Lang.Object
    {
        public const int Changing = 4;
    }
}
