// Stand-in for androidx.swiperefreshlayout.widget.SwipeRefreshLayout: holds Refreshing; a pull (PerformRefresh) raises Refresh.
using System;
using Android.Content;
using Android.Util;

namespace AndroidX.SwipeRefreshLayout.Widget
{
    public class SwipeRefreshLayout : Android.Views.ViewGroup
    {
        public SwipeRefreshLayout(Context context) : base(context) { }
        public SwipeRefreshLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Refreshing { get; set; }
        public event EventHandler Refresh;
        /// <summary>Host/test hook: the user pulls to refresh.</summary>
        public void PerformRefresh() { if (!Enabled) return; Refreshing = true; Refresh?.Invoke(this, EventArgs.Empty); }
    }
}
