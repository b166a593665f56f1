// Stand-in for android.widget.ExpandableListAdapter.
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Android's ExpandableListAdapter also declares observer registration and expand/collapse
    /// callbacks, absent here.
    /// </summary>
    public interface IExpandableListAdapter : Android.Runtime.IJavaObject
    {
        int GroupCount { get; }
        int GetChildrenCount(int groupPosition);
        Java.Lang.Object GetGroup(int groupPosition);
        Java.Lang.Object GetChild(int groupPosition, int childPosition);
        long GetGroupId(int groupPosition);
        long GetChildId(int groupPosition, int childPosition);
        bool HasStableIds { get; }
        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);
        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
        bool IsChildSelectable(int groupPosition, int childPosition);
    }
}
