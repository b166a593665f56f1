// Stand-in for android.content.IntentFilter.
using System.Collections.Generic;

namespace Android.Content
{
    /// <summary>
    /// Data types go in unchecked; Android rejects a malformed MIME type.
    /// </summary>
    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter() { }
        public IntentFilter(string action) { Actions.Add(action); }
        public IntentFilter(string action, string dataType) { Actions.Add(action); DataTypes.Add(dataType); }
        public List<string> Actions { get; } = new List<string>();
        public List<string> DataTypes { get; } = new List<string>();
        public List<string> CategoriesList { get; } = new List<string>();
        public int Priority { get; set; }
        public void AddCategory(string category) => CategoriesList.Add(category);
    }
}
