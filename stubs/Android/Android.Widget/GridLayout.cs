// Stand-in for android.widget.GridLayout (a plain container).
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected GridLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static readonly Alignment Fill = new Alignment("fill");
        /// <summary>
        /// Alignment is null when not given, where Android uses an undefined alignment object.
        /// </summary>
        public static Spec InvokeSpec(int start) => new Spec(start, 1, null, 0);
        public static Spec InvokeSpec(int start, Alignment alignment) => new Spec(start, 1, alignment, 0);
        public static Spec InvokeSpec(int start, float weight) => new Spec(start, 1, null, weight);

        /// <summary>Children get grid layout params (row/column specs) when added without them.</summary>
        public override void AddView(View child, int index, ViewGroup.LayoutParams @params) =>
            base.AddView(child, index, @params as LayoutParams ?? (@params != null ? new LayoutParams(@params) : new LayoutParams()));

        public class Alignment : Java.Lang.Object
        {
            internal Alignment(string name) { Name = name; }
            public string Name { get; }
        }

        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, Alignment alignment, float weight) { Start = start; Size = size; Alignment = alignment; Weight = weight; }
            public int Start { get; }
            public int Size { get; }
            public Alignment Alignment { get; }
            public float Weight { get; }
        }

        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            /// <summary>
            /// RowSpec and ColumnSpec stay null until set, while Android defaults both to an
            /// undefined spec.
            /// </summary>
            public Spec RowSpec { get; set; }
            public Spec ColumnSpec { get; set; }
        }
    }
}
