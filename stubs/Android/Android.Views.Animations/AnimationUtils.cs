// Stand-in for android.view.animation.AnimationUtils: loads an animation resource by id (no frames run here).
using Android.Content;

namespace Android.Views.Animations
{
    public static class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) => new Animation { ResourceId = id };
    }
}
