// Stand-in for android.text.method.MovementMethod (+ ScrollingMovementMethod, PasswordTransformationMethod).
namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject { }
    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance => new LinkMovementMethod();
    }
}
