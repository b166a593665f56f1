// Stand-in for XamDroid.ExpandableRecyclerView.ChildViewHolder: the row of a child item.
using Android.Support.V7.Widget;
using Android.Views;

namespace XamDroid.ExpandableRecyclerView
{
    public class ChildViewHolder : RecyclerView.ViewHolder
    {
        public ChildViewHolder(View itemView) : base(itemView) { }
    }
}
