// Stand-in for android.view.ViewParent.
namespace Android.Views
{
    public interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
}
