// Stand-in for android.widget.PopupWindow: a floating view that is showing or not (no drawing).
using System;
using Android.Views;
using Android.Graphics.Drawables;

namespace Android.Widget
{
    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow() { }
        public PopupWindow(View contentView, int width, int height) { ContentView = contentView; Width = width; Height = height; }
        public PopupWindow(View contentView, int width, int height, bool focusable) : this(contentView, width, height) { Focusable = focusable; }

        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public bool IsShowing { get; private set; }
        public View Anchor { get; private set; }
        public event EventHandler DismissEvent;

        /// <summary>
        /// The background is discarded in this stub; Android keeps and draws it.
        /// </summary>
        public void SetBackgroundDrawable(Drawable background) { }
        public void ShowAsDropDown(View anchor) { Anchor = anchor; Show(); }
        /// <summary>
        /// xoff and yoff are ignored here.
        /// </summary>
        public void ShowAsDropDown(View anchor, int xoff, int yoff) { Anchor = anchor; Show(); }
        /// <summary>Stand-in only: the popup now showing (the host finds its views there).</summary>
        public static PopupWindow Showing { get; private set; }
        void Show() { IsShowing = true; Showing = this; }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            if (Showing == this) Showing = null;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public void Update() { }
    }
}
