// Stand-in for android.widget.AbsListView: checked items (choice mode); InvalidateViews has the rows made again.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Android.Widget
{
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        public Android.Graphics.Drawables.Drawable Selector { get; set; }

        readonly HashSet<int> checkedItems = new HashSet<int>();
        protected AbsListView(Context context) : base(context) { }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsListView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected AbsListView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual ChoiceMode ChoiceMode { get; set; }
        public bool IsItemChecked(int position) => checkedItems.Contains(position);
        public void SetItemChecked(int position, bool value)
        {
            // Android ignores this call when ChoiceMode is None; here the position is still
            // recorded.
            if (ChoiceMode == ChoiceMode.Single && value) checkedItems.Clear();
            if (value) checkedItems.Add(position); else checkedItems.Remove(position);
        }
        /// <summary>
        /// Does nothing here; Android scrolls the list.
        /// </summary>
        public void SmoothScrollToPosition(int position) { }
        /// <summary>Drops the rows made so far: the adapter makes each row again when it is next shown.</summary>
        public void InvalidateViews() => OnDataChanged();
        IOnScrollListener scrollListener;
        /// <summary>
        /// Stored but never called here; Android calls it as the list scrolls.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener listener) => scrollListener = listener;
        public interface IOnScrollListener : IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState);
        }

        public override bool PerformItemClick(Android.Views.View view, int position, long id)
        {
            if (ChoiceMode == ChoiceMode.Single) SetItemChecked(position, true);
            else if (ChoiceMode == ChoiceMode.Multiple) SetItemChecked(position, !IsItemChecked(position));
            return base.PerformItemClick(view, position, id);
        }
    }

    public enum ChoiceMode { None = 0, Single = 1, Multiple = 2, MultipleModal = 3 }
}
