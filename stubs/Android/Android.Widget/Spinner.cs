// Stand-in for android.widget.Spinner: with an adapter, position 0 is selected (ItemSelected raised on the UI queue,
// as Android does at layout); SetSelection/select choose another.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Spinner(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected Spinner(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// animate is ignored in this stub.
        /// </summary>
        public void SetSelection(int position, bool animate) => SetSelection(position);

        protected override void OnAdapterSet()
        {
            if (Count > 0)
            {
                SetSelectedQuiet(0);
                ActivityThread.Post(() => { if (SelectedItemPosition == 0) FireSelected(); });
            }
            else SetSelectedQuiet(InvalidPosition);
        }

        protected override void OnDataChanged()
        {
            base.OnDataChanged();
            if (SelectedItemPosition == InvalidPosition && Count > 0) { SetSelectedQuiet(0); FireSelected(); }
        }

        public override void ClickRow(int position) => SetSelection(position);
    }
}
