// Stand-in for android.view.inputmethod.BaseInputConnection: key events sent through it go to the focused view of
// the target view's tree (else to the target view).
namespace Android.Views.InputMethods
{
    public class BaseInputConnection : Java.Lang.Object, InputConnection
    {
        readonly View target;

        public BaseInputConnection(View targetView, bool fullEditor) { target = targetView; }

        public bool SendKeyEvent(KeyEvent e)
        {
            var root = target?.RootView;
            var to = (root != null ? BaseInputConnectionTarget.Focused(root) : null) ?? target;
            return to != null && to.DispatchKeyEvent(e);
        }
    }
}
