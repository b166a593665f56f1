// Stand-in for android.view.ViewTreeObserver: layout listeners fire once the host shows the screen.
using System;

namespace Android.Views
{
    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
        public bool IsAlive => true;
        public void RaiseGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }
}
