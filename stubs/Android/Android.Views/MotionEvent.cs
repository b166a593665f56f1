// Stand-in for android.view.MotionEvent.
namespace Android.Views
{
    public class MotionEvent : Java.Lang.Object
    {
        /// <summary>
        /// The pointer index is ignored because this stub holds a single pointer, unlike Android's
        /// multi-touch events.
        /// </summary>
        public float GetX(int pointerIndex) => X;
        public float GetY(int pointerIndex) => Y;

        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; ActionMasked = action; RawX = X = x; RawY = Y = y; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked { get; }
        public float X { get; }
        public float Y { get; }
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() => X;
        public float GetY() => Y;
    }

    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, PointerDown = 5, PointerUp = 6, Mask = 255, MaskAction = 255 }
}
