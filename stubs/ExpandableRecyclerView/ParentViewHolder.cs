// Stand-in for XamDroid.ExpandableRecyclerView.ParentViewHolder: the row of a parent; a tap on it expands or collapses it.
using System;
using Android.Support.V7.Widget;
using Android.Views;

namespace XamDroid.ExpandableRecyclerView
{
    public class ParentViewHolder : RecyclerView.ViewHolder
    {
        internal Action<ParentViewHolder> Toggle;

        public ParentViewHolder(View itemView) : base(itemView)
        {
            itemView.Click += (sender, e) => Toggle?.Invoke(this);
        }

        public bool Expanded { get; internal set; }
    }
}
