// Stand-in for android.view.View: an object holding id, visibility, enabled, tag, layout and raising its events.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, Java.Lang.Object> keyedTags = new Dictionary<int, Java.Lang.Object>();
        bool enabled = true;

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { Attributes = attrs; }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; internal set; }
        /// <summary>The layout attributes this view was inflated from (null for views made in code).</summary>
        public IAttributeSet Attributes { get; internal set; }
        public virtual int Id { get; set; } = -1;
        public virtual ViewStates Visibility { get; set; }
        public virtual bool Enabled { get => enabled; set => enabled = value; }
        public virtual bool Clickable { get; set; } = true;
        public virtual bool LongClickable { get; set; } = true;
        public virtual bool Focusable { get; set; } = true;
        public virtual bool FocusableInTouchMode { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool IsFocused { get; private set; }
        public bool HasFocus => IsFocused;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual IViewParent Parent { get; internal set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float TranslationX { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float Elevation { get; set; }
        public virtual string ContentDescription { get; set; }
        public virtual Android.Graphics.Drawables.Drawable Background { get; set; }
        public virtual int Width => LayoutParameters?.Width > 0 ? LayoutParameters.Width : 0;
        public virtual int Height => LayoutParameters?.Height > 0 ? LayoutParameters.Height : 0;
        public virtual int MeasuredWidth => Width;
        public virtual int MeasuredHeight => Height;
        public virtual int Left { get; set; }
        public virtual int Top { get; set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public virtual ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();
        public virtual Android.Content.Res.Resources Resources => Context?.Resources;
        public virtual View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        public virtual bool IsShown { get { View v = this; while (v != null) { if (v.Visibility != ViewStates.Visible) return false; v = v.Parent as View; } return true; } }
        public Android.OS.IBinder WindowToken => null;

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        /// <summary>Raised when the host lays the view out again (no layout pass here).</summary>
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;
        public virtual bool OnKeyPreIme(Keycode keyCode, KeyEvent e) => false;
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public virtual TextAlignment TextAlignment { get; set; }
        static int nextGeneratedId = 0x00100000;
        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref nextGeneratedId);
        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        IOnClickListener clickListener;
        IOnLongClickListener longClickListener;
        IOnTouchListener touchListener;
        IOnFocusChangeListener focusListener;

        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => focusListener = l;

        /// <summary>Does what a tap does: raises Click (listener and event) when the view is enabled.</summary>
        public virtual bool PerformClick()
        {
            if (!Enabled) return false;
            bool handled = false;
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public virtual bool PerformLongClick()
        {
            if (!Enabled) return false;
            bool handled = false;
            if (longClickListener != null) handled |= longClickListener.OnLongClick(this);
            if (LongClick != null) { var e = new LongClickEventArgs(true); LongClick(this, e); handled |= e.Handled; }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
            return OnTouchEvent(e);
        }
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress != null) { var a = new KeyEventArgs(true, e.KeyCode, e); KeyPress(this, a); return a.Handled; }
            return false;
        }

        public virtual bool RequestFocus()
        {
            if (!Focusable) return false;
            if (RootView is ViewGroup g) g.ClearChildFocus();
            SetFocused(true);
            return true;
        }
        public virtual void ClearFocus() => SetFocused(false);
        internal void SetFocused(bool f)
        {
            if (IsFocused == f) return;
            IsFocused = f;
            focusListener?.OnFocusChange(this, f);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, f));
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual View FindViewById(int id) => FindViewTraversal(id);
        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        public View FindViewWithTag(Java.Lang.Object tag) => FindViewWithTagTraversal(tag);
        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;

        public Java.Lang.Object GetTag(int key) => keyedTags.TryGetValue(key, out var v) ? v : null;
        public void SetTag(int key, Java.Lang.Object tag) => keyedTags[key] = tag;

        public virtual void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => Background = new Android.Graphics.Drawables.Drawable { ResourceName = ResourceTable.GetName("Drawable", resid) };
        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public void SetMinimumHeight(int h) { }
        public void SetMinimumWidth(int w) { }

        protected virtual void OnFinishInflate() { }
        internal void FinishInflateInternal() => OnFinishInflate();
        public virtual void Invalidate() { }
        public virtual void PostInvalidate() { }
        public virtual void RequestLayout() { }
        public virtual void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; }
        public bool Post(Action action) { ActivityThread.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable action) { ActivityThread.Post(action.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { ActivityThread.Post(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) { ActivityThread.Post(action.Run, delayMillis); return true; }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        public void StartAnimation(Android.Views.Animations.Animation animation) { }
        public void ClearAnimation() { }

        /// <summary>Drawing cache: a blank bitmap of the view's size (at least 1x1: nothing is laid out here).</summary>
        public virtual bool DrawingCacheEnabled { get; set; }
        public virtual void BuildDrawingCache() { }
        public virtual void BuildDrawingCache(bool autoScale) { }
        public virtual Android.Graphics.Bitmap GetDrawingCache(bool autoScale) => Android.Graphics.Bitmap.CreateBitmap(Math.Max(Width, 1), Math.Max(Height, 1), Android.Graphics.Bitmap.Config.Argb8888);
        public virtual Android.Graphics.Bitmap DrawingCache => GetDrawingCache(false);
        public virtual void DestroyDrawingCache() { }

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnFocusChangeListener : IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public interface IOnKeyListener : IJavaObject { bool OnKey(View v, Keycode keyCode, KeyEvent e); }

        public class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom) { Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom; }
            public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; }
            public int OldLeft { get; } public int OldTop { get; } public int OldRight { get; } public int OldBottom { get; }
        }
        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size | (int)mode;
            public static int GetSize(int spec) => spec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xc0000000));
        }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

}
