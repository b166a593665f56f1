// Stand-in for android.content.ContentValues: the column values of a content provider row.
using System.Collections.Generic;

namespace Android.Content
{
    public class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public int Size() => values.Count;
        public void Put(string key, string value) => values[key] = value;
        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, long value) => values[key] = value;
    }
}
