// Stand-in for androidx.recyclerview.widget.LinearLayoutManager: the list orientation (rows are all laid out).
using Android.Content;

namespace AndroidX.RecyclerView.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;
        public const int Horizontal = 0;
        public LinearLayoutManager(Context context) { Orientation = Vertical; }
        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
        /// <summary>
        /// Any int is kept here, whereas Android's LinearLayoutManager throws for an orientation
        /// other than 0 or 1.
        /// </summary>
        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
    }
}
