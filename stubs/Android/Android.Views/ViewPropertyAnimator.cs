// Stand-in for android.view.ViewPropertyAnimator: values are applied at once (no animation).

namespace Android.Views
{
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        public ViewPropertyAnimator(View view) { this.view = view; }
        public ViewPropertyAnimator Alpha(float v) { view.Alpha = v; return this; }
        public ViewPropertyAnimator XBy(float v) { view.X += v; return this; }
        public ViewPropertyAnimator Rotation(float v) { view.Rotation = v; return this; }
        public ViewPropertyAnimator ScaleX(float v) { view.ScaleX = v; return this; }
        public ViewPropertyAnimator ScaleY(float v) { view.ScaleY = v; return this; }
        /// <summary>
        /// Duration and interpolator are ignored and values are set at once; Android animates them
        /// over time.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long d) => this;
        public ViewPropertyAnimator SetInterpolator(Java.Lang.Object interpolator) => this;
        public void Start() { }
    }
}
