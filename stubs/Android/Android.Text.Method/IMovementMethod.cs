// Stand-in for android.text.method.MovementMethod (+ ScrollingMovementMethod, PasswordTransformationMethod): a text
// view hands it the touches on its text.
namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
        bool OnTouchEvent(Android.Widget.TextView widget, ISpannable text, Android.Views.MotionEvent e);
    }
    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public bool OnTouchEvent(Android.Widget.TextView widget, ISpannable text, Android.Views.MotionEvent e) => false;
    }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance => new LinkMovementMethod();
        /// <summary>
        /// Touches are never handled here, so no link is followed, unlike Android.
        /// </summary>
        public bool OnTouchEvent(Android.Widget.TextView widget, ISpannable text, Android.Views.MotionEvent e) => false;
    }
}
