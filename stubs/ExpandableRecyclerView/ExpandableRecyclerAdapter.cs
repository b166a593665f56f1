// Stand-in for XamDroid.ExpandableRecyclerView.ExpandableRecyclerAdapter: shows the parents of its list; tapping a
// parent's row puts its ChildObjectList right under it (or takes it away again).
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;

namespace XamDroid.ExpandableRecyclerView
{
    public abstract class ExpandableRecyclerAdapter<PVH, CVH> : RecyclerView.Adapter
        where PVH : ParentViewHolder
        where CVH : ChildViewHolder
    {
        const int TypeParent = 0, TypeChild = 1;
        readonly List<object> items;
        readonly HashSet<object> expanded = new HashSet<object>();

        protected ExpandableRecyclerAdapter(Context context, List<IParentObject> parentItemList)
        {
            Context = context;
            items = new List<object>(parentItemList);
        }

        protected Context Context { get; }

        public abstract PVH OnCreateParentViewHolder(ViewGroup parentViewGroup);
        public abstract CVH OnCreateChildViewHolder(ViewGroup childViewGroup);
        public abstract void OnBindParentViewHolder(PVH parentViewHolder, int position, object parentObject);
        public abstract void OnBindChildViewHolder(CVH childViewHolder, int position, object childObject);

        public override int ItemCount => items.Count;
        public override int GetItemViewType(int position) => items[position] is IParentObject ? TypeParent : TypeChild;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType != TypeParent) return OnCreateChildViewHolder(parent);
            PVH holder = OnCreateParentViewHolder(parent);
            holder.Toggle = h => ToggleAt(h.AdapterPosition);
            return holder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder is PVH parent)
            {
                parent.Expanded = expanded.Contains(items[position]);
                OnBindParentViewHolder(parent, position, items[position]);
            }
            else OnBindChildViewHolder((CVH)holder, position, items[position]);
        }

        void ToggleAt(int position)
        {
            if (position < 0 || position >= items.Count || !(items[position] is IParentObject parent)) return;
            List<object> children = parent.ChildObjectList ?? new List<object>();
            if (expanded.Remove(parent)) items.RemoveRange(position + 1, children.Count);
            else
            {
                expanded.Add(parent);
                items.InsertRange(position + 1, children);
            }
            // Every expand or collapse redraws the whole list here, while the library reports only
            // the inserted or removed child rows (NotifyItemRangeInserted or
            // NotifyItemRangeRemoved). So rows change without the library's item animations.
            NotifyDataSetChanged();
        }
    }
}
