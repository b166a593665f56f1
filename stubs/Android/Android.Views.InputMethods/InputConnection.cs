// Stand-in for android.view.inputmethod.InputConnection: the channel an input method sends keys and text through.
namespace Android.Views.InputMethods
{
    public interface InputConnection : Android.Runtime.IJavaObject
    {
        bool SendKeyEvent(KeyEvent e);
    }
}
