// Stand-in for android.view.ViewTreeObserver: layout listeners fire once the host shows the screen.
using System;

namespace Android.Views
{
    public class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;
        public event EventHandler<GlobalFocusChangeEventArgs> GlobalFocusChange;
        public class GlobalFocusChangeEventArgs : EventArgs
        {
            public GlobalFocusChangeEventArgs(Android.Views.View oldFocus, Android.Views.View newFocus) { OldFocus = oldFocus; NewFocus = newFocus; }
            public Android.Views.View OldFocus { get; }
            public Android.Views.View NewFocus { get; }
        }
        /// <summary>
        /// This is always true. On Android an observer goes dead once it is merged into the
        /// attached tree's observer.
        /// </summary>
        public bool IsAlive => true;
        public void RaiseGlobalLayout() { GlobalLayout?.Invoke(this, EventArgs.Empty); foreach (var l in globalLayoutListeners.ToArray()) l.OnGlobalLayout(); }
        readonly System.Collections.Generic.List<IOnGlobalLayoutListener> globalLayoutListeners = new System.Collections.Generic.List<IOnGlobalLayoutListener>();
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => globalLayoutListeners.Remove(listener);
        public interface IOnGlobalLayoutListener : Android.Runtime.IJavaObject { void OnGlobalLayout(); }
    }
}
