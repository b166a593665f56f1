// Stand-in for android.view.animation.OvershootInterpolator.
namespace Android.Views.Animations
{
    public class OvershootInterpolator : Java.Lang.Object, IInterpolator
    {
        readonly float tension;
        public OvershootInterpolator() : this(2f) { }
        public OvershootInterpolator(float tension) { this.tension = tension; }
        public float GetInterpolation(float t) { t -= 1f; return t * t * ((tension + 1) * t + tension) + 1f; }
    }
}
