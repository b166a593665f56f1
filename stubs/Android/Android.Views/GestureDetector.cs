// Stand-in for android.view.GestureDetector: turns the touch events it is fed into down / scroll / fling / single-tap-up
// calls on its listener (a move of more than the touch slop between down and up is a fling; event times are not kept,
// so the velocity is the distance per 1/10 s).
using Android.Content;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        const float TouchSlop = 8f;
        readonly IOnGestureListener listener;
        MotionEvent down;
        MotionEvent last;

        public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
        public GestureDetector(Context context, IOnGestureListener listener) { this.listener = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    down = last = e;
                    return listener.OnDown(e);
                case MotionEventActions.Move:
                    if (down == null) return false;
                    var handled = listener.OnScroll(down, e, last.X - e.X, last.Y - e.Y);
                    last = e;
                    return handled;
                case MotionEventActions.Up:
                    if (down == null) return false;
                    var start = down;
                    down = last = null;
                    float dx = e.X - start.X, dy = e.Y - start.Y;
                    if (System.Math.Abs(dx) > TouchSlop || System.Math.Abs(dy) > TouchSlop)
                        return listener.OnFling(start, e, dx * 10, dy * 10);
                    return listener.OnSingleTapUp(e);
                default:
                    down = last = null;
                    return false;
            }
        }

        public interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }
}
