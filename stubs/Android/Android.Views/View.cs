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
        public virtual int Right => Left + Width;
        public virtual int Bottom => Top + Height;
        public bool ClipToOutline { get; set; }
        public Android.Views.Animations.Animation Animation { get; set; }
        /// <summary>
        /// No clipping by parents happens here, unlike Android, which intersects the rectangle with
        /// each ancestor's bounds.
        /// </summary>
        public bool GetGlobalVisibleRect(Android.Graphics.Rect r) { int[] loc = new int[2]; GetLocationInWindow(loc); r.Set(loc[0], loc[1], loc[0] + Width, loc[1] + Height); return IsShown; }
        public void GetLocationInWindow(int[] outLocation) { int x = 0, y = 0; for (View v = this; v != null; v = v.Parent as View) { x += v.Left - v.ScrollX; y += v.Top - v.ScrollY; } outLocation[0] = x; outLocation[1] = y; }
        /// <summary>
        /// The window is taken to sit at the screen origin; Android adds the window's own position
        /// on screen.
        /// </summary>
        public void GetLocationOnScreen(int[] outLocation) => GetLocationInWindow(outLocation);
        public void GetDrawingRect(Android.Graphics.Rect outRect) => outRect.Set(ScrollX, ScrollY, ScrollX + Width, ScrollY + Height);
        public virtual void BringToFront() { if (Parent is ViewGroup g) { g.RemoveView(this); g.AddView(this); } }
        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);
        public void SetForegroundGravity(GravityFlags gravity) { }

        public virtual bool Pressed { get; set; }
        /// <summary>
        /// X and Y are stored apart from Left, Top and translation, whereas on Android X is Left
        /// plus TranslationX.
        /// </summary>
        public float X { get; set; }
        public float Y { get; set; }
        public float GetX() => X;
        public float GetY() => Y;
        public void SetX(float x) => X = x;
        public void SetY(float y) => Y = y;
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
        public virtual StatusBarVisibility SystemUiVisibility { get; set; }
        public bool WillNotDraw { get; private set; }
        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;
        /// <summary>The view's own area (0, 0, width, height); false when it is not shown.</summary>
        public bool GetLocalVisibleRect(Android.Graphics.Rect r) { r.Set(0, 0, Width, Height); return IsShown; }
        public virtual bool Enabled { get => enabled; set => enabled = value; }
        /// <summary>
        /// Clickable and focusable default to true in this stub, while a plain Android View starts
        /// neither clickable nor focusable.
        /// </summary>
        public virtual bool Clickable { get; set; } = true;
        public virtual bool Focusable { get; set; } = true;
        public virtual bool FocusableInTouchMode { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool IsFocused { get; private set; }
        /// <summary>
        /// Only this view's own focus counts here; on Android HasFocus is also true when a
        /// descendant holds focus.
        /// </summary>
        public bool HasFocus => IsFocused;
        public virtual Java.Lang.Object Tag { get; set; }
        public virtual IViewParent Parent { get; internal set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float TranslationZ { get; set; }
        public virtual string ContentDescription { get; set; }
        public virtual Android.Graphics.Drawables.Drawable Background { get; set; }
        /// <summary>
        /// Width comes only from a positive LayoutParameters value, so MatchParent and WrapContent
        /// give 0. Android takes it from the layout pass.
        /// </summary>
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
        readonly ViewTreeObserver ownTreeObserver = new ViewTreeObserver();
        /// <summary>As on Android, the views of one window share their root's observer.</summary>
        public virtual ViewTreeObserver ViewTreeObserver => Parent is View p ? p.ViewTreeObserver : ownTreeObserver;
        public virtual Android.Content.Res.Resources Resources => Context?.Resources;
        public virtual View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        /// <summary>
        /// A visible view with no parent counts as shown here, while Android returns false for a
        /// view not attached to a window.
        /// </summary>
        public virtual bool IsShown { get { View v = this; while (v != null) { if (v.Visibility != ViewStates.Visible) return false; v = v.Parent as View; } return true; } }
        /// <summary>
        /// This is always null, even where Android gives an attached view a non-null token.
        /// </summary>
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
        /// <summary>Draws the view on the canvas: its OnDraw (the canvas records what is drawn; no pixels).</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas) => OnDraw(canvas);
        /// <summary>The frame after the screen shows: each shown view draws once on a blank canvas of its size (no pixels); a failing OnDraw is logged.</summary>
        internal void DrawFrame()
        {
            if (Visibility != ViewStates.Visible) return;
            try { Draw(new Android.Graphics.Canvas(Android.Graphics.Bitmap.CreateBitmap(Math.Max(Width, 1), Math.Max(Height, 1), Android.Graphics.Bitmap.Config.Argb8888))); }
            catch (Exception e) { Console.Error.WriteLine("W/Host: " + GetType().Name + ".OnDraw failed: " + e.Message); }
            if (this is ViewGroup g) foreach (var c in new List<View>(g.Children)) c.DrawFrame();
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        public event EventHandler<DragEventArgs> Drag;
        /// <summary>Starts a drag: every view of this window listening for drags gets DragAction.Started (no pointer moves here).</summary>
        public bool StartDrag(Android.Content.ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags)
        {
            var started = new DragEvent(DragAction.Started, 0, 0, data);
            DispatchDragInternal(RootView, started);
            return true;
        }
        static void DispatchDragInternal(View v, DragEvent e)
        {
            v.Drag?.Invoke(v, new DragEventArgs(true, e));
            if (v is ViewGroup g) foreach (var c in System.Linq.Enumerable.ToList(g.Children)) DispatchDragInternal(c, e);
        }
        public class DragEventArgs : EventArgs
        {
            public DragEventArgs(bool handled, DragEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public DragEvent Event { get; }
        }
        public class DragShadowBuilder : Java.Lang.Object
        {
            public DragShadowBuilder(View view) { View = view; }
            public View View { get; }
            public virtual void OnProvideShadowMetrics(Android.Graphics.Point outShadowSize, Android.Graphics.Point outShadowTouchPoint) { }
            public virtual void OnDrawShadow(Android.Graphics.Canvas canvas) { }
        }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        /// <summary>Every view is fully laid out here, so nothing can scroll further.</summary>
        public virtual bool CanScrollVertically(int direction) => false;
        public virtual TextAlignment TextAlignment { get; set; }
        static int nextGeneratedId = 0x00100000;
        /// <summary>
        /// The first id here is 0x00100001 and there is no upper limit. Android starts at 1 and
        /// keeps generated ids below 0x00FFFFFF.
        /// </summary>
        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref nextGeneratedId);
        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        IOnClickListener clickListener;
        IOnTouchListener touchListener;

        /// <summary>
        /// Unlike Android, setting a listener does not make the view clickable.
        /// </summary>
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        /// <summary>Does what a tap does: raises Click (listener and event) when the view is enabled.</summary>
        public virtual bool PerformClick()
        {
            // Android's performClick does not check Enabled and reports true only when a click
            // listener ran. Here a disabled view returns false, and the Click event also counts.
            if (!Enabled) return false;
            bool handled = false;
            if (clickListener != null) { clickListener.OnClick(this); handled = true; }
            if (Click != null) { Click(this, EventArgs.Empty); handled = true; }
            return handled;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The touch listener runs even when the view is disabled; Android calls it only for
            // enabled views.
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null) { var a = new TouchEventArgs(true, e); Touch(this, a); if (a.Handled) return true; }
            return OnTouchEvent(e);
        }
        /// <summary>
        /// Always false, so a dispatched Up never clicks. Android's onTouchEvent performs the click
        /// for clickable views.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress != null) { var a = new KeyEventArgs(true, e.KeyCode, e); KeyPress(this, a); if (a.Handled) return true; }
            return e.Action == KeyEventActions.Down && OnKeyDown(e.KeyCode, e);
        }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Android.Graphics.Rect previouslyFocusedRect) { }

        public virtual bool RequestFocus()
        {
            // Only Focusable is checked. Android also needs the view to be visible and enabled,
            // and in touch mode FocusableInTouchMode. ViewTreeObserver's GlobalFocusChange is
            // never raised here.
            if (!Focusable) return false;
            if (IsFocused) return true;
            if (RootView is ViewGroup g) g.ClearChildFocus();
            SetFocused(true);
            return true;
        }
        public virtual void ClearFocus() => SetFocused(false);
        internal void SetFocused(bool f)
        {
            if (IsFocused == f) return;
            IsFocused = f;
            OnFocusChanged(f, FocusSearchDirection.Forward, null);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, f));
        }

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
        public virtual View FindViewById(int id) => FindViewTraversal(id);
        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        protected internal virtual View FindViewWithTagTraversal(Java.Lang.Object tag) => Equals(Tag, tag) ? this : null;

        /// <summary>
        /// Any key is accepted, whereas Android throws IllegalArgumentException for a key that is
        /// not an application resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => keyedTags[key] = tag;

        public virtual void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => Background = new Android.Graphics.Drawables.Drawable { ResourceName = ResourceTable.GetName("Drawable", resid) };
        public virtual void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }

        protected virtual void OnFinishInflate() { }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }

        // saved instance state: each view with an id keeps its state in the container under its id
        protected virtual Android.OS.IParcelable OnSaveInstanceState() => BaseSavedState.EmptyState;
        protected virtual void OnRestoreInstanceState(Android.OS.IParcelable state) { }
        protected virtual void DispatchSaveInstanceState(Android.Util.SparseArray container) => DispatchFreezeSelfOnly(container);
        protected virtual void DispatchRestoreInstanceState(Android.Util.SparseArray container) => DispatchThawSelfOnly(container);
        protected void DispatchFreezeSelfOnly(Android.Util.SparseArray container) { if (Id != -1) container.Put(Id, OnSaveInstanceState() as Java.Lang.Object); }
        protected void DispatchThawSelfOnly(Android.Util.SparseArray container) { if (Id != -1 && container.Get(Id) is Android.OS.IParcelable p) OnRestoreInstanceState(p); }
        public void SaveHierarchyState(Android.Util.SparseArray container) => DispatchSaveInstanceState(container);
        public void RestoreHierarchyState(Android.Util.SparseArray container) => DispatchRestoreInstanceState(container);

        public class BaseSavedState : Java.Lang.Object, Android.OS.IParcelable
        {
            internal static readonly BaseSavedState EmptyState = new BaseSavedState((Android.OS.IParcelable)null);
            public BaseSavedState(Android.OS.IParcelable superState) { SuperState = superState; }
            public BaseSavedState(Android.OS.Parcel source) { SuperState = source.ReadParcelable(null) as Android.OS.IParcelable; }
            public Android.OS.IParcelable SuperState { get; }
            public virtual void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags) => dest.WriteParcelable(SuperState, flags);
        }
        internal void FinishInflateInternal() => OnFinishInflate();
        public virtual void Invalidate() { }
        public virtual void RequestLayout() { }
        /// <summary>
        /// Measure never calls OnMeasure, and Layout sets only Left and Top. It calls neither
        /// OnLayout nor OnSizeChanged and raises no LayoutChange, which Android's layout pass does.
        /// </summary>
        public virtual void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public void Layout(int l, int t, int r, int b) { Left = l; Top = t; }
        public bool Post(Action action) { ActivityThread.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable action) { ActivityThread.Post(action.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { ActivityThread.Post(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) { ActivityThread.Post(action.Run, delayMillis); return true; }
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        /// <summary>Nothing is drawn: the animation ends after its duration (AnimationEnd through the UI queue).</summary>
        public void StartAnimation(Android.Views.Animations.Animation animation) { Animation = animation; if (animation != null) ActivityThread.Post(animation.RaiseAnimationEnd, animation.Duration); }
        public void ClearAnimation() { }

        /// <summary>Drawing cache: a blank bitmap of the view's size (at least 1x1: nothing is laid out here).</summary>
        public virtual bool DrawingCacheEnabled { get; set; }
        public virtual void BuildDrawingCache() { }
        public virtual void BuildDrawingCache(bool autoScale) { }
        public virtual Android.Graphics.Bitmap GetDrawingCache(bool autoScale) => Android.Graphics.Bitmap.CreateBitmap(Math.Max(Width, 1), Math.Max(Height, 1), Android.Graphics.Bitmap.Config.Argb8888);
        public virtual Android.Graphics.Bitmap DrawingCache => GetDrawingCache(false);
        public virtual void DestroyDrawingCache() { }

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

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
            /// <summary>
            /// Size and mode are combined with a plain OR here, so a size reaching the top two bits
            /// corrupts the mode. Android masks both parts first.
            /// </summary>
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => size | (int)mode;
            public static int GetSize(int spec) => spec & 0x3fffffff;
            public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xc0000000));
        }
    }

    public enum MeasureSpecMode { Unspecified = 0, Exactly = 1073741824, AtMost = -2147483648 }

}
