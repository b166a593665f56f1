// Stand-in for android.view.ViewGroup: holds child views.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent, IViewManager
    {
        public Android.Animation.LayoutTransition LayoutTransition { get; set; }
        public void OffsetDescendantRectToMyCoords(View descendant, Android.Graphics.Rect rect) { for (View v = descendant; v != null && v != this; v = v.Parent as View) rect.Offset(v.Left - v.ScrollX, v.Top - v.ScrollY); }

        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { }
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context) { }
        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        /// <summary>The child views (stand-in helper for the host's screen dump).</summary>
        public virtual IEnumerable<View> Children => children;

        public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;
        public event EventHandler<ChildViewRemovedEventArgs> ChildViewRemoved;

        public virtual void AddView(View child) => AddView(child, -1, child.LayoutParameters);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);
        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));
        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // A null params keeps the child's own, possibly null, LayoutParameters. Android then
            // falls back to default layout params.
            if (@params != null) child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end is appended here, while Android throws
            // IndexOutOfBoundsException for an index above ChildCount.
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            ChildViewAdded?.Invoke(this, new ChildViewAddedEventArgs(this, child));
        }
        public virtual void RemoveView(View view)
        {
            if (children.Remove(view)) { view.Parent = null; ChildViewRemoved?.Invoke(this, new ChildViewRemovedEventArgs(this, view)); }
        }
        public virtual void RemoveAllViews() { foreach (var c in children.ToList()) RemoveView(c); }
        public void UpdateViewLayout(View view, LayoutParams @params) => view.LayoutParameters = @params;

        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in Children.ToList()) { var v = c.FindViewTraversal(id); if (v != null) return v; }
            return null;
        }
        protected internal override View FindViewWithTagTraversal(Java.Lang.Object tag)
        {
            if (Equals(Tag, tag)) return this;
            foreach (var c in Children.ToList()) { var v = c.FindViewWithTagTraversal(tag); if (v != null) return v; }
            return null;
        }
        internal void ClearChildFocus()
        {
            SetFocused(false);
            foreach (var c in Children.ToList()) if (c is ViewGroup g) g.ClearChildFocus(); else c.SetFocused(false);
        }
        public View FocusedChild => Children.FirstOrDefault(c => c.IsFocused || (c is ViewGroup g && g.FocusedChild != null));
        public DescendantFocusability DescendantFocusability { get; set; }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            /// <summary>
            /// The attributes are never read, so the result is always WrapContent by WrapContent.
            /// Android reads layout_width and layout_height and throws when they are missing.
            /// </summary>
            public LayoutParams(Context c, IAttributeSet attrs) { Width = WrapContent; Height = WrapContent; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }

        public class ChildViewAddedEventArgs : EventArgs
        {
            public ChildViewAddedEventArgs(View parent, View child) { Parent = parent; Child = child; }
            public View Parent { get; }
            public View Child { get; }
        }
        public class ChildViewRemovedEventArgs : EventArgs
        {
            public ChildViewRemovedEventArgs(View parent, View child) { Parent = parent; Child = child; }
            public View Parent { get; }
            public View Child { get; }
        }
    }

    public enum DescendantFocusability { BeforeDescendants = 131072, AfterDescendants = 262144, BlockDescendants = 393216 }

    public interface IViewManager : Android.Runtime.IJavaObject
    {
        void AddView(View view, ViewGroup.LayoutParams @params);
        void RemoveView(View view);
        void UpdateViewLayout(View view, ViewGroup.LayoutParams @params);
    }
}
