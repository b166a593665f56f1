// Stand-in for android.widget.ExpandableListView: groups of child rows from an IExpandableListAdapter; its rows are
// each group's view followed, when the group is expanded, by its children's views; a tap on a group row expands or
// collapses it; expanding a group raises GroupExpand.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class ExpandableListView : ListView
    {
        readonly HashSet<int> expanded = new HashSet<int>();
        IExpandableListAdapter expandableAdapter;

        public ExpandableListView(Context context) : base(context) { }
        public ExpandableListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<GroupExpandEventArgs> GroupExpand;
        public event EventHandler<GroupCollapseEventArgs> GroupCollapse;

        /// <summary>
        /// Groups expanded before stay expanded here; Android starts a new adapter with every group
        /// collapsed.
        /// </summary>
        public void SetAdapter(IExpandableListAdapter adapter) { expandableAdapter = adapter; RawAdapter = adapter == null ? null : new Rows(this); }
        public IExpandableListAdapter ExpandableListAdapter => expandableAdapter;

        public bool ExpandGroup(int groupPosition)
        {
            // The adapter's OnGroupExpanded is not called here; Android calls it when a group
            // expands.
            if (!expanded.Add(groupPosition)) return false;
            (RawAdapter as Rows)?.NotifyDataSetChanged();
            GroupExpand?.Invoke(this, new GroupExpandEventArgs(groupPosition));
            return true;
        }

        public bool CollapseGroup(int groupPosition)
        {
            if (!expanded.Remove(groupPosition)) return false;
            (RawAdapter as Rows)?.NotifyDataSetChanged();
            GroupCollapse?.Invoke(this, new GroupCollapseEventArgs(groupPosition));
            return true;
        }

        /// <summary>A tap on a group's row expands it, or collapses it when expanded; a child's row acts as a list row.</summary>
        public override void ClickRow(int position)
        {
            var (group, child) = (RawAdapter as Rows)?.At(position) ?? (-1, -1);
            if (group < 0 || child >= 0) { base.ClickRow(position); return; }
            if (expanded.Contains(group)) CollapseGroup(group); else ExpandGroup(group);
        }

        /// <summary>The flat rows: (group, -1) for a group's row, (group, child) for a child's row.</summary>
        sealed class Rows : BaseAdapter
        {
            readonly ExpandableListView owner;
            public Rows(ExpandableListView owner) { this.owner = owner; }
            IExpandableListAdapter A => owner.expandableAdapter;

            public (int, int) At(int position)
            {
                for (int g = 0; g < A.GroupCount; g++)
                {
                    if (position-- == 0) return (g, -1);
                    if (!owner.expanded.Contains(g)) continue;
                    int n = A.GetChildrenCount(g);
                    if (position < n) return (g, position);
                    position -= n;
                }
                return (-1, -1);
            }

            public override int Count
            {
                get
                {
                    int count = 0;
                    for (int g = 0; g < A.GroupCount; g++) count += 1 + (owner.expanded.Contains(g) ? A.GetChildrenCount(g) : 0);
                    return count;
                }
            }

            public override Java.Lang.Object GetItem(int position)
            {
                var (g, c) = At(position);
                return c < 0 ? A.GetGroup(g) : A.GetChild(g, c);
            }

            public override long GetItemId(int position)
            {
                var (g, c) = At(position);
                return c < 0 ? A.GetGroupId(g) : A.GetChildId(g, c);
            }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            {
                var (g, c) = At(position);
                return c < 0 ? A.GetGroupView(g, owner.expanded.Contains(g), convertView, parent)
                    : A.GetChildView(g, c, c == A.GetChildrenCount(g) - 1, convertView, parent);
            }
        }

        public class GroupExpandEventArgs : EventArgs
        {
            public GroupExpandEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }

        public class GroupCollapseEventArgs : EventArgs
        {
            public GroupCollapseEventArgs(int groupPosition) { GroupPosition = groupPosition; }
            public int GroupPosition { get; }
        }
    }
}
