// Stand-in for android.app.Instrumentation: injects key presses into the app as if typed on a keyboard: the key's
// down and up events go (on the UI thread) to the focused view of the current activity, else to its content.
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public class Instrumentation : Java.Lang.Object
    {
        public void SendKeyDownUpSync(Keycode key)
        {
            ActivityThread.RunOnUi(() =>
            {
                var root = ActivityThread.Current?.ContentRoot;
                if (root == null) return;
                var target = BaseInputConnectionTarget.Focused(root) ?? root;
                target.DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, key));
                target.DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, key));
            });
        }
    }
}
