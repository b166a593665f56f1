// Stand-in for XamDroid.ExpandableRecyclerView.IParentObject: a list item with children shown when it is expanded.
using System.Collections.Generic;

namespace XamDroid.ExpandableRecyclerView
{
    public interface IParentObject
    {
        List<object> ChildObjectList { get; set; }
    }
}
